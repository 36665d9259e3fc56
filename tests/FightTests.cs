/*
 * Plays 1P fights against the computer through the Run helper. Fight reaches the confirm screen by
 * the same Enter sequence each time. Tests then send phone motion messages (Lift, FetchArrow,
 * Shoot, Angle, ArmAngle, Defense, Shake) and read the PlayerData counters, MainProcess's step and
 * wind, the sounds by channel and the pictures drawn. Most waits are Run.Until on
 * MainProcess.GameStep, so the steps come in order: confirm screen, Fighting, then round end,
 * knock-out or result. Some tests write PlayerData fields or the wind directly to make a case
 * certain.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Reaches a 1P fight from the main menu through the choose menu, and plays in it.</summary>
public static class Fight
{
	/// <summary>
	/// Looked up by name on every read, so each finds the fighter of the level now loaded.
	/// </summary>
	public static PlayerData P1 { get { return Run.Find("P1").GetComponent<PlayerData>(); } }
	public static PlayerData P2 { get { return Run.Find("P2").GetComponent<PlayerData>(); } }

	/// <summary>Main menu, Single, then the fighter, opponent, level and arena steps, up to the confirm screen.</summary>
	public static void Begin(int seed = 1, bool keepSaved = false)
	{
		Run.Start(seed: seed, keepSaved: keepSaved);
		// Enter picks Single on the main menu, three more confirm the default fighter, opponent
		// and level, and after a second the last Enter takes the arena.
		Run.Send("1P_Key:Enter", 10);
		for (int i = 0; i < 3; i++) Run.Send("1P_Key:Enter", 10);
		Run.Seconds(1);
		Run.Send("1P_Key:Enter");
		Run.Until(() => MainProcess.GameStep == EnumGameStep.StartConform, 6, "the confirm screen");
	}

	/// <summary>Confirms and waits for the round to start.</summary>
	public static void ToFighting()
	{
		Run.Send("1P_Key:Enter");
		Run.Until(() => MainProcess.GameStep == EnumGameStep.Fighting, 6, "the fight");
	}

	public static void Shoot(string phone = "1P")
	{
		// A full shot in three phone motions, raising the bow, drawing the arrow and releasing it,
		// with waits between them.
		Run.Send(phone + "_Lift");
		Run.Seconds(1);
		Run.Send(phone + "_FetchArrow");
		Run.Seconds(1.5f);
		Run.Send(phone + "_Shoot");
		Run.Seconds(1.5f);
	}

	public static void ToEnd()
	{
		Run.Until(() => MainProcess.GameStep == EnumGameStep.End, 600, "the result screen");
	}
}

/// <summary>The 1P fight against the computer.</summary>
public class FightTests
{
	[Fact]
	public void RoundStartsWithOpeningShotConfirmVoicesWindAndClock()
	{
		Run.Start();
		Run.Send("1P_Key:Enter", 10);
		for (int i = 0; i < 3; i++) Run.Send("1P_Key:Enter", 10);
		Run.Seconds(1);
		Run.Send("1P_Key:Enter");
		Assert.Equal("Fighting", Application.loadedLevelName);
		Assert.True(Run.Find("CameraAll").camera.enabled);
		Run.Until(() => MainProcess.GameStep == EnumGameStep.StartConform, 6, "the confirm screen");
		Run.Frames(1);
		// At the confirm screen Camera1 takes the left half of the screen.
		Assert.Equal(new Rect(0, 0, 0.5f, 1), Run.Find("Camera1").camera.rect);
		Assert.True(Run.Drawn("text-vs"));
		Run.Seconds(2);
		// The confirm screen does not time out: after 2 s it still waits for Enter.
		Assert.Equal(EnumGameStep.StartConform, MainProcess.GameStep);
		Fight.ToFighting();
		Run.Frames(1);
		// Sounds are matched as channel:clip; the round calls play on channel 6 and the wind on
		// channel 8.
		Assert.True(Run.Played("6:sound/Round1") && Run.Played("6:sound/Ready") && Run.Played("6:sound/Go") && Run.Played("8:sound/wind"));
		Assert.True(Run.Drawn("WindDir" + Fight.P1.WindDirection));
		Assert.True(Run.Drawn("text-1") && Run.Drawn("text-3") && Run.Drawn("text-0"));
		Assert.Contains("phone 1: scene Start", GameFifo.Sent);
		// Player two's stamina bar fills from the right and ends where its frame ends.
		Rect frame = Engine.Drawing.Last(d => d.Name.EndsWith("/PowerBG")).Rect;
		Rect bar = Engine.Drawing.Last(d => d.Name.EndsWith("/Power")).Rect;
		Assert.Equal(frame.x + frame.width, bar.x + bar.width, 2);
	}

	[Fact]
	public void PlayerShotFliesAndHitsTheComputer()
	{
		Fight.Begin();
		Fight.ToFighting();
		// Zero wind keeps the arrow's path from drifting.
		MainProcess.WindSpeedX = 0;
		MainProcess.WindSpeedY = 0;
		Vector3 before = Fight.P2.transform.position;
		Run.Send("1P_Lift");
		Run.Seconds(1);
		Run.Send("1P_FetchArrow");
		Run.Frames(3);
		Assert.True(Fight.P1.MyArrow.renderer.enabled);
		Run.Seconds(1.5f);
		Assert.Equal(3, Fight.P1.NowActionType);
		Assert.True(Run.Drawn("Photos/UI/Aim"));
		// 800 gives -0.08 and -1200 gives -0.12: x is negated, and both are scaled by 1/10000.
		Run.Send("1P_Angle:800:-1200");
		Assert.Equal(new Vector3(-0.08f, -0.12f, 0), Fight.P1.AimNowPosition);
		Run.Send("1P_Shoot");
		Run.Seconds(1.5f);
		Assert.Equal(1, Fight.P1.TotalAttackCount);
		Assert.Equal(1, Fight.P1.PunchCount);
		Assert.True(Run.Played("2:sound/Hit_Target"));
		// P2 stands at z 8 facing -z, so a hit pushes it back toward +z.
		Assert.True(Fight.P2.transform.position.z > before.z + 1);
	}

	[Fact]
	public void DefenseBlocksTheComputersArrowAtAStaminaCost()
	{
		Fight.Begin();
		Fight.ToFighting();
		// At most 15 tries, each waiting for the computer's arrow and then defending, until one
		// block counts.
		for (int i = 0; i < 15 && Fight.P1.DefenseSucceedCount == 0; i++)
		{
			Run.Until(() => Fight.P1.EnemyArrow != null, 30, "the computer's arrow");
			Run.Send("1P_Defense");
			Run.Seconds(1);
		}
		Assert.Equal(1, Fight.P1.DefenseSucceedCount);
		Assert.True(Run.Played("4:sound/Block"));
		// The block costs about 2500 stamina, with 100 of allowance for changes during the second
		// that passes.
		Assert.True(Fight.P1.NowSP <= Fight.P1.MaxSP - 2500 + 100);
	}

	[Fact]
	public void LowStaminaPowersOffUntilShaken()
	{
		Fight.Begin();
		Fight.ToFighting();
		// Shoots until status 8 is reached, at most 8 shots.
		for (int i = 0; i < 8 && Fight.P1.NowStatusType != 8; i++) Fight.Shoot();
		Assert.Equal(8, Fight.P1.NowStatusType);
		Assert.True(Run.Drawn("power_off") || Fight.P1.NowSP < PlayerData.AttackConsumeSP);
		int sp = Fight.P1.NowSP;
		Run.Send("1P_Shake:3");
		// One Shake:3 restores at least 1000 stamina; shaking goes on until the status is back to
		// 0.
		Assert.True(Fight.P1.NowSP >= sp + 1000);
		for (int i = 0; i < 10 && Fight.P1.NowStatusType == 8; i++) Run.Send("1P_Shake:3");
		Assert.Equal(0, Fight.P1.NowStatusType);
	}

	[Fact]
	public void ShakingBringsAFighterBackFromOutOfBounds()
	{
		Fight.Begin();
		Fight.ToFighting();
		// The idle player is pushed out of the arena by the computer's arrows.
		Run.Until(() => Fight.P1.IsOutBound, 300, "the player pushed out");
		Run.Frames(2);
		// The first fall doubles each shake: 4 counts 8 of the 6 needed.
		Run.Send("1P_Shake:3");
		Assert.Equal(7, Fight.P1.NowActionType);
		Run.Seconds(4);
		Assert.False(Fight.P1.IsOutBound);
		Assert.Equal(EnumGameStep.Fighting, MainProcess.GameStep);
		Run.Until(() => Fight.P1.IsOutBound, 300, "the second fall");
		Run.Frames(2);
		// On the second fall shakes are not doubled: one Shake:3 gives action 5, and three give 7.
		Run.Send("1P_Shake:3");
		Assert.Equal(5, Fight.P1.NowActionType);
		Run.Send("1P_Shake:3");
		Run.Send("1P_Shake:3");
		Assert.Equal(7, Fight.P1.NowActionType);
	}

	[Fact]
	public void ComputerAimsWithAllowanceShootsAndRecoversFromOutOfBounds()
	{
		Fight.Begin();
		Fight.ToFighting();
		Run.Until(() => Fight.P2.TotalAttackCount > 0, 20, "the computer's shot");
		Assert.True(Run.Find("TestBox").transform.position.y > 1.5f);
		MainProcess.WindSpeedX = 0;
		MainProcess.WindSpeedY = 0;
		// With no wind, up to six player shots until P2 falls out once; 4 s later it must be back
		// and the fight still on.
		for (int i = 0; i < 6 && Fight.P2.OutBoundCount == 0; i++) Fight.Shoot();
		Assert.Equal(1, Fight.P2.OutBoundCount);
		Run.Seconds(4);
		Assert.False(Fight.P2.IsOutBound);
		Assert.Equal(EnumGameStep.Fighting, MainProcess.GameStep);
	}

	[Fact]
	public void IdlePlayerIsKnockedOutAndTheResultScreenGoesToTheMenu()
	{
		Fight.Begin();
		Fight.ToFighting();
		// With no input, player 1 is knocked out; the knock-out plays at a fifth of normal speed.
		Run.Until(() => MainProcess.GameStep == EnumGameStep.OutBound, 300, "a knock-out");
		Assert.Equal(0.2f, Time.timeScale);
		Fight.ToEnd();
		Run.Frames(1);
		Assert.Equal(2, Fight.P2.WinCount);
		Assert.True(Run.Played("6:sound/YouLoss"));
		Assert.True(Run.Drawn("ResuleList") && Run.Drawn("text-B2"));
		Assert.True(Engine.Drawing.Single(d => d.Name.EndsWith("Winner")).Rect.y > 360);
		// Right picks the result screen's second button, back to the main menu;
		// PlayAgainRestartsTheMatch takes the first.
		Run.Send("1P_Key:Right");
		Run.Send("1P_Key:Enter");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PlayAgainRestartsTheMatch()
	{
		Fight.Begin(seed: 2);
		Fight.ToFighting();
		Fight.ToEnd();
		Run.Send("1P_Key:Enter");
		// Play again clears the win counts and returns to round 1's confirm screen.
		Assert.Equal(0, Fight.P2.WinCount);
		Run.Until(() => MainProcess.GameStep == EnumGameStep.StartConform, 6, "the confirm screen");
		Assert.Equal(1, MainProcess.GameRound);
	}

	[Fact]
	public void RoundWinnerFollowsTheTieBreakOrder()
	{
		Fight.Begin();
		Fight.P2.AIMode = 0;
		Fight.ToFighting();
		// Order traced over three rounds: fewer falls out of bounds first (P1's one fall outweighs
		// 5 punches), then more punches (2 beats 1 despite 9 attacks), then fewer attacks (2 beats
		// 3) when the earlier counts no longer separate them.
		Fight.P1.OutBoundCount = 1;
		Fight.P1.PunchCount = 5;
		Run.Until(() => MainProcess.GameStep == EnumGameStep.RoundOverAfter, 100, "round 1's end");
		Assert.Equal(new[] { 0, 1 }, new[] { Fight.P1.WinCount, Fight.P2.WinCount });
		Run.Until(() => MainProcess.GameStep == EnumGameStep.Fighting, 10, "round 2");
		Fight.P1.PunchCount = 2;
		Fight.P2.PunchCount = 1;
		Fight.P1.AttackCount = 9;
		Run.Until(() => MainProcess.GameStep == EnumGameStep.RoundOverAfter, 100, "round 2's end");
		Assert.Equal(new[] { 1, 1 }, new[] { Fight.P1.WinCount, Fight.P2.WinCount });
		Run.Until(() => MainProcess.GameStep == EnumGameStep.Fighting, 10, "round 3");
		Fight.P1.AttackCount = 3;
		Fight.P2.AttackCount = 2;
		Run.Until(() => MainProcess.GameStep == EnumGameStep.RoundOverAfter, 100, "round 3's end");
		Assert.Equal(new[] { 1, 2 }, new[] { Fight.P1.WinCount, Fight.P2.WinCount });
	}

	[Fact]
	public void WindIsShownMirroredToPlayerTwo()
	{
		Fight.Begin();
		Fight.P2.AIMode = 0;
		Fight.ToFighting();
		// The table swaps 1 and 2, 3 and 4, 5 and 8, 6 and 7. Player two therefore sees both axes
		// flipped: direction 5 has positive x and y speed and mirrors to 8, where both are
		// negative.
		int[] mirror = { 0, 2, 1, 4, 3, 8, 7, 6, 5 };
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < 2700; i++)
		{
			int d = Fight.P1.WindDirection;
			seen.Add(d);
			Assert.Equal(mirror[d], Fight.P2.WindDirection);
			float sx = d == 1 || d == 5 || d == 6 ? 1 : (d == 2 || d == 7 || d == 8 ? -1 : 0);
			float sy = d == 3 || d == 5 || d == 7 ? 1 : (d == 4 || d == 6 || d == 8 ? -1 : 0);
			Assert.Equal(sx * MainProcess.WindSpeed, MainProcess.WindSpeedX);
			Assert.Equal(sy * MainProcess.WindSpeed, MainProcess.WindSpeedY);
			Run.Frames(1);
		}
		Assert.True(seen.Count >= 2);
	}

	[Fact]
	public void ArmAngleDrawsTheBowByLevels()
	{
		Fight.Begin();
		Fight.P2.AIMode = 0;
		Fight.ToFighting();
		List<int> levels = new List<int>();
		// 200000:100000 raises the level by 3 each time from 6 to 12, and 200000:0 lowers it by 3.
		// 300000:100000 adds 5, then 3 and 3, up to 20, the top, which matches the fighter
		// prefab's twenty Bow_01_ clips and holds against 60000:100000.
		foreach (string angle in new[] { "200000:100000", "200000:100000", "200000:100000", "200000:0", "300000:100000", "300000:100000", "300000:100000", "60000:100000" })
		{
			Run.Send("1P_ArmAngle:" + angle, 1);
			levels.Add(Fight.P1.NowBowStatus);
		}
		Assert.Equal(new List<int> { 6, 9, 12, 9, 14, 17, 20, 20 }, levels);
		Assert.True(Fight.P1.MyArrow.renderer.enabled);
		Run.Send("1P_ArmAngle:60000:100000", 3);
		Assert.Equal(3, Fight.P1.NowActionType);
	}

	[Fact]
	public void PauseStopsTheFightAndMenuLeavesIt()
	{
		Fight.Begin();
		Fight.ToFighting();
		Run.Send("Key:Menu");
		// Pause freezes time with timeScale 0; Enter on the first pause button resumes at 1.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Run.Drawn("PauseGround") && Run.Drawn("BtnMenu"));
		Run.Send("1P_Key:Enter");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(EnumGameStep.Fighting, MainProcess.GameStep);
		Run.Send("Key:Menu");
		Run.Send("1P_Key:Right");
		Run.Send("1P_Key:Enter");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ArenaMusicFogBannersAndAchievementsAroundTheFight()
	{
		Fight.Begin();
		// Begin keeps the default arena, china, so the china music plays on channel 0 and its fog
		// is set.
		Assert.True(Run.Played("0:Music/china"));
		Assert.Equal(11 / 255f, RenderSettings.fogColor.r);
		Assert.True(RenderSettings.fogStartDistance < RenderSettings.fogEndDistance);
		// The billboards are searched and rotated only 2 s after the level load.
		FieldInfo searched = typeof(AdvertisingProcess).GetField("IsSearch", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(Time.timeSinceLevelLoad < 2 && !(bool)searched.GetValue(Run.Find("GlobalSetting").GetComponent<AdvertisingProcess>()));
		Renderer banner = Run.Find("Advertising").GetComponentsInChildren<Renderer>()[0];
		HashSet<string> shown = new HashSet<string>();
		for (int i = 0; i < 90; i++) { shown.Add(banner.material.mainTexture.name); Run.Frames(1); }
		Assert.Equal(2, shown.Count);
		Fight.ToFighting();
		Fight.ToEnd();
		List<string> got = Run.Log.Where(l => l.StartsWith("Get Achievement! Name:")).ToList();
		Assert.Contains(got, l => l.Contains("Name:logingame "));
		Assert.Contains(got, l => l.Contains("完成一場比賽"));
		Assert.Equal(got.Count, got.Distinct().Count());
		// Quit, then a run that keeps the save: the logout achievement appears and none of the
		// first run's achievement lines come again.
		Application.Quit();
		Fight.Begin(keepSaved: true);
		Assert.Contains("Get Achievement! Name:logoutgame   1  Description:離開遊戲一次", Run.Log);
		Assert.DoesNotContain(Run.Log, l => got.Contains(l));
	}
}
