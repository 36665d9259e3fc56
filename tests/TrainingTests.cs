/*
 * Tests training mode reached from the main menu: the Roma arena with no wind, the pairing
 * overlay, the two practice steps and the end screen. Begin opens training and can also press past
 * the welcome box. Block waits for each new computer arrow and sends a defense message, repeating
 * until the wanted number of blocks succeed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Training mode from the main menu: set-up, the two practice steps and the end.</summary>
public class TrainingTests
{
	static PlayerData P1 { get { return Fight.P1; } }

	/// <summary>Main menu, Training: the welcome box; with practice, Enter on it starts step one.</summary>
	static void Begin(bool practice = true)
	{
		Run.Start();
		Run.Send("1P_Key:Down");
		Run.Send("1P_Key:Enter");
		// The first Enter chooses Training; the second, when practice is wanted, passes the
		// welcome box.
		if (practice) Run.Send("1P_Key:Enter");
	}

	static int Count(string texture) { return Engine.Drawing.Count(d => d.Name.EndsWith(texture)); }

	/// <summary>Blocks the computer's arrows, each a little after it leaves the bow, up to the count.</summary>
	static void Block(int count)
	{
		GameObject seen = null;
		// Stops at the count or after 20 tries. Each try can wait up to 30 seconds for an arrow
		// different from the last one handled, tracked through seen.
		for (int i = 0; i < 20 && P1.DefenseSucceedCount < count; i++)
		{
			Run.Until(() => P1.EnemyArrow != null && P1.EnemyArrow != seen, 30, "the computer's arrow");
			seen = P1.EnemyArrow;
			// Defense goes 0.3 seconds after the arrow appears, and a further second lets the
			// block settle before the next try.
			Run.Seconds(0.3f);
			Run.Send("1P_Defense");
			Run.Seconds(1);
		}
	}

	[Fact]
	public void TrainingSetsUpRomaWithoutWindBehindTheNoTouchPairingScreen()
	{
		Begin(practice: false);
		Assert.Equal("Fighting", Application.loadedLevelName);
		Assert.Equal(3, MainProcess.NowGamePlace);
		Assert.Equal("Place/SenceRoma", Run.Find("GamePlace").transform.Find("Platform").renderer.material.mainTexture.name);
		Assert.Equal(new[] { "roma", "roma" }, new[] { P1.Character.Name, Fight.P2.Character.Name });
		Assert.True(Run.Played("0:Music/roma"));
		// A dropped phone here gives the NoTouch pairing type and hides the welcome box until the
		// phone reconnects.
		GameFifo.SetStatus(1, enumDeviceStatus.bad);
		Run.Frames(2);
		Assert.Equal(EnumDeviceProcessType.NoTouch, DeviceProcess.ProcessType);
		Assert.True(Run.Drawn("Control device") && !Run.Drawn("TrainingWelcome"));
		Run.Connect(1);
		Assert.Equal(EnumDeviceProcessType.None, DeviceProcess.ProcessType);
		Assert.True(Run.Drawn("TrainingWelcome") && Engine.Drawing.Any(d => d.Name.Contains("BtnNext")));
		Assert.Equal(0, MainProcess.WindSpeed);
	}

	[Fact]
	public void PracticeAsksForThreeHitsThenThreeBlocksWithTheGuideAndFullStamina()
	{
		Begin();
		Run.Frames(1);
		// Each hit turns one white mark red, so the count falls 2, 1, 0 while stamina stays at its
		// maximum.
		Assert.Equal(3, Count("ArrowWhite"));
		for (int hits = 1; hits <= 3; hits++)
		{
			Fight.Shoot();
			Run.Until(() => Count("ArrowWhite") == 3 - hits, 2, "arrow mark " + hits + " turning red");
			Assert.Equal(P1.MaxSP, P1.NowSP);
		}
		Assert.True(new[] { 1, 2, 3 }.All(n => Run.Log.Contains("ShowStep----" + n)));
		// Step two follows within five seconds, resets the marks to three and replaces the step
		// one guide with step four's playing animation.
		Run.Until(() => Run.Log.Contains("ShowStep----4"), 5, "step two's guide");
		Run.Frames(1);
		Assert.Equal(3, Count("ArrowWhite"));
		Assert.True(Run.Find("step4(Clone)").animation.IsPlaying("action"));
		Assert.Null(Run.Find("step1-2-3(Clone)"));
		Block(3);
		Assert.Equal(3, P1.DefenseSucceedCount);
		Assert.True(Run.Played("4:sound/Block"));
		Assert.Equal(P1.MaxSP, P1.NowSP);
	}

	[Fact]
	public void TheEndCongratulatesGivesTheAchievementAndMenuGoesBack()
	{
		Begin();
		// Three shots finish step one here without waiting on the marks in between.
		for (int i = 0; i < 3; i++) Fight.Shoot();
		Run.Until(() => Run.Log.Contains("ShowStep----4"), 5, "step two");
		Block(3);
		Run.Until(() => MainProcess.GameStep == EnumGameStep.End, 5, "the end of training");
		Run.Frames(1);
		Assert.True(Run.Drawn("TrainingCongratulation"));
		// Finishing both steps logs the training achievement, and Enter on the congratulation
		// returns to MainMenu.
		Assert.Contains(Run.Log, l => l.StartsWith("Get Achievement! Name:finish teaching mode "));
		Run.Send("1P_Key:Enter");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
