/*
 * Drives the ChooseMenu level through the Run helper: tests send phone key messages, then check
 * the choices stored in MainProcess, the step names read from the log, the textures shown and
 * which preview fighters are active. Each test starts a fresh run, trial or full, enters from a
 * main-menu button and walks the fighter, opponent, difficulty and arena steps into Fighting, or
 * leaves by the Menu key.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The fighter, difficulty and arena choice.</summary>
public class ChooseTests
{
	/// <summary>From the main menu's highlighted first button into the ChooseMenu fighter step.</summary>
	static ChooseProcess Open()
	{
		Run.Send("1P_Key:Enter");
		Assert.Equal("ChooseMenu", Application.loadedLevelName);
		return Run.Find("ChooseProcess").GetComponent<ChooseProcess>();
	}

	/// <summary>Enter, then long enough for GoNext to take the next one.</summary>
	static void Enter(string phone = "1P") { Run.Send(phone + "_Key:Enter", 7); }

	static string Step()
	{
		// Takes the newest ShowChooseStep line that is not an .end marker and cuts the
		// 15-character prefix: "ShowChooseStep=Player2" gives "Player2".
		return Run.Log.Last(l => l.StartsWith("ShowChooseStep=") && !l.EndsWith(".end")).Substring(15);
	}

	static Texture Shown(string name) { return Run.Find(name).renderer.material.mainTexture; }

	static CharacterData Character(int index) { return (CharacterData)GlobalSetting.Characters[index]; }

	/// <summary>Only the preview of that slot is shown (none for random), playing Idle.</summary>
	static void Previewed(GameObject[] previews, int slot)
	{
		// Null entries, the slots without a preview, are skipped, so for such a slot this only
		// checks that every other preview is hidden.
		for (int i = 0; i < 6; i++)
			if (previews[i] != null) Assert.Equal(i == slot, previews[i].active);
		if (previews[slot] != null) Assert.True(previews[slot].animation.IsPlaying("Idle"));
	}

	[Fact]
	public void TrialOnePlayerPathKeepsToChinaAndEndsInFighting()
	{
		// The trial run: the cursor starts on slot 3 (china), and the first frame and random are
		// disabled.
		Run.Start();
		ChooseProcess choose = Open();
		Assert.Equal("Player1", Step());
		Previewed(ChooseProcess.Player1Objects, 3);
		Assert.Same(Character(2).PictureName, Shown("text-aboluo"));
		Assert.False(GlobalSetting.GetGameObjectEnabled(Run.Find("Character frame_1")));
		Assert.False(GlobalSetting.GetGameObjectEnabled(Run.Find("PlayerRandom")));
		// Right and Down both leave the choice on china, index 2.
		Run.Send("1P_Key:Right");
		Run.Send("1P_Key:Down");
		Assert.Equal(2, MainProcess.Game1P);
		Enter();
		Assert.Contains("1:sound/china-Show", Run.Sounds);
		Assert.True(ChooseProcess.Player1Objects[3].animation.IsPlaying("Win"));
		Assert.Equal("Player2", Step());
		Enter();
		Assert.Equal("Level", Step());
		Run.Sounds.Clear();
		// Difficulty wraps: Left goes to 0, Left again wraps to 2, and Right wraps back to 0.
		Run.Send("1P_Key:Left");
		Assert.Equal(0, MainProcess.GameLevel);
		Assert.Same(choose.LevelTextures[0], Shown("Button_Level"));
		Assert.Contains("7:sound/MenuPlayerMove", Run.Sounds);
		Run.Send("1P_Key:Left");
		Assert.Equal(2, MainProcess.GameLevel);
		Run.Send("1P_Key:Right");
		Assert.Equal(0, MainProcess.GameLevel);
		Assert.Same(choose.LevelTextures[0], Shown("Button_Level"));
		Enter();
		Assert.Equal("Place", Step());
		Assert.False(GlobalSetting.GetGameObjectEnabled(Run.Find("Map_SenceRandom")));
		Run.Send("1P_Key:Right");
		Run.Send("1P_Key:Up");
		Assert.Equal(2, MainProcess.GamePlace);
		Assert.Same(Character(2).SencePic, Shown("SenceChina"));
		Enter();
		Assert.Equal("Fighting", Application.loadedLevelName);
		Assert.Equal(new[] { 2, 2, 0, 2 }, new[] { MainProcess.Game1P, MainProcess.Game2P, MainProcess.GameLevel, MainProcess.GamePlace });
	}

	[Fact]
	public void MenuGoesBackOneStepAndFromTheFightersToTheMainMenu()
	{
		Run.Start();
		Open();
		Enter();
		// From the opponent step Menu goes back to player 1's fighter, logged as BackPlayer1.
		Run.Send("Key:Menu");
		Assert.Equal("BackPlayer1", Step());
		Assert.True(Run.Played("sound/MenuBack"));
		Enter();
		Enter();
		Run.Send("Key:Menu");
		Assert.Equal("BackPlayer2", Step());
		Enter();
		Enter();
		Assert.Equal("Place", Step());
		// From the arena step Menu skips back past the level and the opponent to player 1's
		// fighter.
		Run.Send("Key:Menu");
		Assert.Equal("Player1", Step());
		Run.Send("Key:Menu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		GameObject global = Run.Find("GlobalSetting");
		foreach (GameObject preview in ChooseProcess.Player1Objects.Concat(ChooseProcess.Player2Objects).Where(p => p != null))
		{
			Assert.Same(global.transform, preview.transform.parent);
			Assert.False(preview.active);
		}
	}

	[Fact]
	public void FullVersionWalksBothGridsWithWrap()
	{
		Run.Start(full: true);
		Open();
		// Slots by grid cell: japan, random, roma / china, england, indan.
		foreach (var move in new[] { ("Right", 4, 1), ("Right", 5, 4), ("Right", 3, 2), ("Left", 5, 4), ("Down", 2, 3), ("Up", 5, 4), ("Left", 4, 1), ("Up", 1, 0), ("Down", 4, 1) })
		{
			// Trace from china at slot 3: Right to 4 (england, 1), Right to 5 (indan, 4), Right
			// wraps to 3; Down from 5 wraps to 2 (roma, 3); Up from 4 reaches 1 (random, character
			// 0).
			Run.Send("1P_Key:" + move.Item1);
			Assert.Equal(move.Item3, MainProcess.Game1P);
			Previewed(ChooseProcess.Player1Objects, move.Item2);
			Assert.Same(Character(move.Item3).PictureName, Shown("text-aboluo"));
		}
		Enter();
		Enter();
		Enter();
		// The cursor enters the arena grid where the opponent's frame was (china: row 1, column 0).
		foreach (var move in new[] { ("Right", "Map_SenceRandom", 0), ("Down", "Map_SenceEngland", 1), ("Left", "Map_SenceChina", 2), ("Left", "Map_SenceIndan", 4), ("Up", "Map_SenceRoma", 3) })
		{
			// Arena cells in grid order are china, england, indan / japan, random, roma; from
			// japan, Right gives random (0), Down wraps to england (1), Left china (2), Left wraps
			// to indan (4), Up roma (3).
			Run.Send("1P_Key:" + move.Item1);
			Assert.Equal(move.Item3, MainProcess.GamePlace);
			Assert.Same(Character(move.Item3).SencePic, Shown("SenceChina"));
			Assert.Equal(move.Item2 + "_L", Shown(move.Item2).name);
		}
		Enter();
		Assert.Equal("Fighting", Application.loadedLevelName);
		Assert.Equal(new[] { 1, 2, 3 }, new[] { MainProcess.Game1P, MainProcess.Game2P, MainProcess.GamePlace });
		// Back to the main menu from the pause box: Single opens again on player 1's fighter, not the opponent's.
		Run.Until(() => MainProcess.GameStep == EnumGameStep.StartConform, 6, "the confirm screen");
		Run.Send("Key:Menu");
		Run.Send("1P_Key:Right");
		Run.Send("1P_Key:Enter", 10);
		Open();
		// Reopened, the cursor stands on england, player 1's last choice.
		Assert.Equal(1, MainProcess.Game1P);
		Enter();
		Assert.Contains("1:sound/england-Show", Run.Sounds);
	}

	[Fact]
	public void TwoPlayersChooseWithTheirOwnCursorsThenTheArena()
	{
		Run.Start(full: true);
		Run.Send("1P_Key:Down");
		Open();
		Assert.Equal(EnumDeviceProcessType.Double, DeviceProcess.ProcessType);
		Run.Connect(2);
		Assert.Equal("Player1", Step());
		Run.Send("1P_Key:Right");
		// Both cursors start on china: 1P Right reaches england (1), and 2P Up wraps to slot 0,
		// japan (5).
		Run.Send("2P_Key:Up");
		Assert.Equal(new[] { 1, 5 }, new[] { MainProcess.Game1P, MainProcess.Game2P });
		Previewed(ChooseProcess.Player1Objects, 4);
		Previewed(ChooseProcess.Player2Objects, 0);
		Assert.Same(Character(5).PictureName, Shown("text-eluos"));
		Enter();
		Assert.Contains("1:sound/england-Show", Run.Sounds);
		// After player 1 confirms, its Left is ignored and the step stays Player1 until player 2
		// confirms.
		Run.Send("1P_Key:Left");
		Assert.Equal(1, MainProcess.Game1P);
		Assert.Equal("Player1", Step());
		Enter("2P");
		Assert.Contains("3:sound/japan-Show", Run.Sounds);
		Assert.Equal("Place", Step());
		// Double battle has no difficulty step.
		Assert.DoesNotContain("ShowChooseStep=Level", Run.Log);
		Enter();
		Assert.Equal("Fighting", Application.loadedLevelName);
		Assert.Equal(new[] { 2, 1, 5 }, new[] { MainProcess.GameMode, MainProcess.Game1P, MainProcess.Game2P });
	}
}
