/*
 * Exercises double battle in the full version: pairing a second phone over ChooseMenu, both
 * players confirming, split-screen control of each fighter, and a three-round match up to the
 * result screen. Open starts the double pairing, and Begin connects phone 2 and passes the fighter
 * and arena choices up to the confirm screen. The tests then send messages tagged 1P or 2P and
 * check PlayerData, sounds, phone messages and drawn textures. RoundResult reads a private
 * MainProcess field through reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Double battle: pairing two phones, then one fight played with both.</summary>
public class TwoPlayerTests
{
	/// <summary>The full version's main menu, Double battle: the ChooseMenu under the double pairing screen.</summary>
	static void Open()
	{
		Run.Start(full: true);
		Run.Send("1P_Key:Down");
		// Ten frames after Enter give the level change and the pairing screen time to appear.
		Run.Send("1P_Key:Enter", 10);
	}

	/// <summary>Phone 2 paired, each player's fighter and the arena, up to the confirm screen; returns the time since the level loaded.</summary>
	static float Begin()
	{
		Open();
		Run.Connect(2);
		// The choices go 1P, 2P, then 1P, and ten frames after each let the next screen load.
		foreach (string phone in new[] { "1P", "2P", "1P" }) Run.Send(phone + "_Key:Enter", 10);
		Run.Until(() => MainProcess.GameStep == EnumGameStep.StartConform, 6, "the confirm screen");
		return Time.timeSinceLevelLoad;
	}

	static string RoundResult()
	{
		// GameResultString is a non-public instance field, so it is read by reflection from the
		// MainProcess component in the scene.
		FieldInfo f = typeof(MainProcess).GetField("GameResultString", BindingFlags.Instance | BindingFlags.NonPublic);
		return (string)f.GetValue(Run.Find("MainProcess").GetComponent<MainProcess>());
	}

	static int Count(string sound) { return Run.Sounds.Count(s => s == sound); }

	[Fact]
	public void DoublePairingWaitsForBothPhonesThenSetsThemAsPlayDevices()
	{
		Open();
		Assert.Equal(EnumDeviceProcessType.Double, DeviceProcess.ProcessType);
		Run.Seconds(1);
		Assert.True(Run.Drawn("Button_2P game player") && Run.Drawn("On line") && Run.Drawn("QR code 2"));
		Run.Sounds.Clear();
		Run.Connect(2);
		Assert.Equal(EnumDeviceProcessType.None, DeviceProcess.ProcessType);
		// Connecting phone 2 plays the connect sound once on channel 7, but SetAsPlayDev is only
		// sent once the Fighting level loads.
		Assert.Equal(1, Count("7:sound/DeviceConnect"));
		Assert.DoesNotContain("phone 2: SetAsPlayDev", GameFifo.Sent);
		foreach (string phone in new[] { "1P", "2P", "1P" }) Run.Send(phone + "_Key:Enter", 10);
		Assert.Equal("Fighting", Application.loadedLevelName);
		Assert.Contains("phone 1: SetAsPlayDev", GameFifo.Sent);
		Assert.Contains("phone 2: SetAsPlayDev", GameFifo.Sent);
		// Both phones drop during the fight: the screen is back and waits for both.
		GameFifo.SetStatus(1, enumDeviceStatus.bad);
		GameFifo.SetStatus(2, enumDeviceStatus.bad);
		Run.Frames(3);
		Assert.True(Run.Drawn("QR code 1") && Run.Drawn("QR code 2"));
		Run.Sounds.Clear();
		GameFifo.Sent.Clear();
		Run.Connect(1);
		// After both phones drop, one reconnection keeps the Double screen and only the second
		// clears it. Each connection adds one sound, and SetAsPlayDev goes to phone 1 and then
		// phone 2, once each.
		Assert.Equal(EnumDeviceProcessType.Double, DeviceProcess.ProcessType);
		Assert.Equal(1, Count("7:sound/DeviceConnect"));
		Run.Connect(2);
		Assert.Equal(EnumDeviceProcessType.None, DeviceProcess.ProcessType);
		Assert.Equal(2, Count("7:sound/DeviceConnect"));
		Assert.Equal(new[] { "phone 1: SetAsPlayDev", "phone 2: SetAsPlayDev" }, GameFifo.Sent.Where(s => s.EndsWith("SetAsPlayDev")));
	}

	[Fact]
	public void BothConfirmThenEachPhoneDrivesItsOwnFighterOnASplitScreen()
	{
		// With nobody confirming, the 3 s opening shot played at three times its speed holds the start for 1 s.
		Assert.InRange(Begin(), 1f, 1.5f);
		// One confirmation alone keeps the confirm screen for two seconds; the fight starts only
		// after 2P also confirms.
		Run.Send("1P_Key:Enter");
		Run.Seconds(2);
		Assert.Equal(EnumGameStep.StartConform, MainProcess.GameStep);
		Run.Send("2P_Key:Enter");
		Run.Until(() => MainProcess.GameStep == EnumGameStep.Fighting, 6, "the fight");
		Run.Frames(1);
		Assert.Equal(new Rect(0, 0, 0.5f, 1), Run.Find("Camera1").camera.rect);
		Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), Run.Find("Camera2").camera.rect);
		PlayerData p1 = Fight.P1, p2 = Fight.P2;
		// The index is player one's wind direction and the value is player two's, so 1 and 2 swap,
		// 3 and 4 swap, 5 to 8 reverse and 0 stays.
		int[] mirror = { 0, 2, 1, 4, 3, 8, 7, 6, 5 };
		Assert.Equal(mirror[p1.WindDirection], p2.WindDirection);
		Assert.True(Run.Drawn("WindDir" + p1.WindDirection) && Run.Drawn("WindDir" + p2.WindDirection));
		// Every 2P message changes only the second fighter, while player one's counts stay at zero
		// throughout.
		Run.Send("2P_Defense");
		Assert.Equal(new[] { 0, 1 }, new[] { p1.DefenseCount, p2.DefenseCount });
		Run.Seconds(1);
		Run.Send("2P_ArmAngle:200000:100000", 1);
		Assert.Equal(new[] { 0, 6 }, new[] { p1.NowBowStatus, p2.NowBowStatus });
		Run.Send("2P_Lift");
		Run.Seconds(1);
		Run.Send("2P_FetchArrow");
		Run.Seconds(1.5f);
		Assert.Equal(new[] { 0, 3 }, new[] { p1.NowActionType, p2.NowActionType });
		Run.Send("2P_Angle:800:-1200");
		// This angle message leaves player two's CameraMoveX below zero and player one's at zero.
		Assert.True(p1.CameraMoveX == 0 && p2.CameraMoveX < 0);
		Run.Send("2P_Shoot");
		Run.Seconds(1.5f);
		Assert.Equal(new[] { 0, 1 }, new[] { p1.TotalAttackCount, p2.TotalAttackCount });
		// Stamina set to 1000 puts player two in status 8 within three frames, and a shake message
		// raises it to at least 2000.
		p2.NowSP = 1000;
		Run.Frames(3);
		Assert.Equal(8, p2.NowStatusType);
		Run.Send("2P_Shake:3");
		Assert.True(p2.NowSP >= 2000);
		Assert.Equal(p1.MaxSP, p1.NowSP);
	}

	[Fact]
	public void BothPhonesPlayAMatchFromDoubleBattleToTheResult()
	{
		Begin();
		Run.Send("1P_Key:Enter");
		Run.Send("2P_Key:Enter");
		// Each round one phone shoots the other out; the one hit feels it on its own phone.
		foreach (var round in new[] { ("1P", "1P Win", "phone 2"), ("2P", "2P Win", "phone 1"), ("1P", "1P Win", "phone 2") })
		{
			Run.Until(() => MainProcess.GameStep == EnumGameStep.Fighting, 10, "the round");
			Run.Sounds.Clear();
			GameFifo.Sent.Clear();
			for (int i = 0; i < 8 && MainProcess.GameStep == EnumGameStep.Fighting; i++)
			{
				// Wind is zeroed before every shot so the shooter hits. At most eight shots are
				// fired, and firing stops as soon as the round leaves Fighting.
				MainProcess.WindSpeedX = 0;
				MainProcess.WindSpeedY = 0;
				Fight.Shoot(round.Item1);
			}
			Run.Until(() => MainProcess.GameStep == EnumGameStep.NextRound, 10, "the round's result");
			Assert.Equal(round.Item2, RoundResult());
			Assert.Contains("6:sound/YouWin", Run.Sounds);
			// Only the phone of the player hit gets Vibration; repeats fold into one entry through
			// Distinct.
			Assert.Equal(new[] { round.Item3 + ": Vibration" }, GameFifo.Sent.Where(s => s.EndsWith("Vibration")).Distinct());
		}
		Fight.ToEnd();
		Run.Frames(1);
		// Rounds won by 1P, 2P and 1P give a 2 to 1 tally, and the Winner texture is drawn with a
		// y below 360.
		Assert.Equal(new[] { 2, 1 }, new[] { Fight.P1.WinCount, Fight.P2.WinCount });
		Assert.True(Run.Played("6:sound/ShowResule"));
		Assert.True(Run.Drawn("ResuleList") && Run.Drawn("text-A2") && Run.Drawn("text-B1"));
		Assert.True(Engine.Drawing.Single(d => d.Name.EndsWith("Winner")).Rect.y < 360);
	}
}
