/*
 * Covers the start, the pairing screen that holds the game until phone 1 connects, the main menu
 * in the trial and full versions, and language switching. Each test boots through Run.Start,
 * either paired or not, then sends phone messages or changes a device status. It checks the loaded
 * level, the highlighted button, drawn textures, messages sent to phones and whether the engine
 * quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, the pairing screen, the main menu and the language.</summary>
public class StartTests
{
	[Fact]
	public void StartMakesOneKeptGlobalSettingAndLoopsTheMenuMusic()
	{
		// Even unpaired, GlobalSetting already carries its components, six characters and the
		// action table, and menu music is playing on channel 0.
		Run.Start(paired: false);
		GameObject g = Run.Find("GlobalSetting");
		Assert.NotNull(g.GetComponent<DeviceProcess>());
		Assert.NotNull(g.GetComponent<SoundProcess>());
		Assert.NotNull(g.GetComponent<FPS>());
		Assert.NotNull(g.GetComponent<AdvertisingProcess>());
		Assert.NotNull(g.GetComponent<MAchivementUIManager>());
		Assert.Equal(6, GlobalSetting.Characters.Count);
		Assert.NotNull(GlobalSetting.GetAction("Idle"));
		Assert.Contains("0:Music/menu", Run.Sounds);
		Run.Connect(1);
		Run.Send("1P_Key:Enter");
		Run.Seconds(0.5f);
		// After ChooseMenu loads there is still exactly one GlobalSetting, so it is kept across
		// the level change without being duplicated.
		Assert.Single(Engine.Objects(), o => o.name == "GlobalSetting");
		Assert.Equal("ChooseMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SavedSettingsAreAppliedAtStart()
	{
		Run.Start();
		// Preferences written here are read back on the next start because keepSaved reuses the
		// same data folder, and quality 1 shows up as QualityLevel.Good.
		PlayerPrefs.SetFloat("MusicLevel", 0.2f);
		PlayerPrefs.SetInt("QualityLevel", 1);
		Application.Quit();
		Run.Start(keepSaved: true);
		Assert.Equal(0.2f, SoundProcess.MusicLevel);
		Assert.Equal(1, GlobalSetting.QualityLevel);
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
	}

	[Fact]
	public void PairingScreenStopsTimeUntilPhoneOneConnects()
	{
		Run.Start(paired: false);
		Assert.Equal(EnumDeviceProcessType.Single, DeviceProcess.ProcessType);
		// The pairing screen freezes time at scale 0, and the QR code only appears after a short
		// wait.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Run.Drawn("Control device") && Run.Drawn("Button_1P game player") && Run.Drawn("Button_Quit game_L"));
		Run.Seconds(1.5f);
		Assert.True(Run.Drawn("QR code 1"));
		Run.Connect(1);
		Assert.Equal(EnumDeviceProcessType.None, DeviceProcess.ProcessType);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Run.Played("sound/DeviceConnect"));
		Run.Send("1P_Key:Down");
		Assert.True(Run.Played("sound/MenuMove"));
		// A bad status on phone 1 brings the single pairing screen back.
		GameFifo.SetStatus(1, enumDeviceStatus.bad);
		Run.Frames(2);
		Assert.Equal(EnumDeviceProcessType.Single, DeviceProcess.ProcessType);
	}

	[Fact]
	public void EnterOnThePairingScreenPressesQuit()
	{
		Run.Start(paired: false);
		// Quit is the highlighted button on the pairing screen, so Enter sends CloseGame to phone
		// 1 and the engine stops within a second.
		Run.Send("1P_Key:Enter");
		Assert.Contains("phone 1: CloseGame", GameFifo.Sent);
		Run.Seconds(1);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void EscapeWorksWhileASlotHasNoPhoneAndCloseMessageQuits()
	{
		Run.Start(paired: false);
		// Escape comes from the keyboard rather than a phone, so it still quits with no phone
		// paired.
		Input.Press("Escape");
		Run.Seconds(1);
		Assert.True(Engine.HasQuit);
		Run.Start(paired: false);
		Run.Send("CloseVelnevoAPP");
		Assert.True(Engine.HasQuit);
		Run.Start();
		// With a phone paired, the close message is also sent back to phone 1 before the engine
		// quits.
		Run.Send("CloseVelnevoAPP");
		Assert.Contains("phone 1: CloseVelnevoAPP", GameFifo.Sent);
		Assert.True(Engine.HasQuit);
	}

	static string Highlighted()
	{
		// Buttons missing from the current version are skipped rather than failing the lookup.
		foreach (string n in new[] { "Button_Single pair of war", "Button_Double battle", "Button_Training mode", "Button_Game options", "Button_Quit game", "Button_Buy_All" })
		{
			GameObject b = Run.Find(n);
			if (b != null && b.renderer.material.mainTexture.name.EndsWith("_L")) return n;
		}
		return null;
	}

	[Fact]
	public void TrialMenuMovesWithWrapAndSkipsDoubleBattle()
	{
		Run.Start();
		Assert.Equal("Button_Single pair of war", Highlighted());
		Assert.False(GlobalSetting.GetGameObjectEnabled(Run.Find("Button_Double battle")));
		// Down from Single skips the disabled Double battle, two Ups from Training wrap to
		// Buy_All, and Down from Buy_All wraps back to Single.
		Run.Send("1P_Key:Down");
		Assert.Equal("Button_Training mode", Highlighted());
		Run.Send("1P_Key:Up");
		Run.Send("1P_Key:Up");
		Assert.Equal("Button_Buy_All", Highlighted());
		Run.Send("1P_Key:Down");
		Assert.Equal("Button_Single pair of war", Highlighted());
	}

	/// <summary>
	/// Each case gives the number of Downs, the level that Enter loads and the GameMode it sets.
	/// </summary>
	[Theory]
	[InlineData(0, "ChooseMenu", 1)]
	[InlineData(1, "Fighting", 3)]
	[InlineData(2, "SettingMenu", 1)]
	public void EnterLoadsTheChosenLevel(int downs, string level, int gameMode)
	{
		Run.Start();
		for (int i = 0; i < downs; i++) Run.Send("1P_Key:Down");
		Run.Send("1P_Key:Enter");
		Assert.Equal(gameMode, MainProcess.GameMode);
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void QuitClosesBothPhonesAndBuyAllAsksForTheFullVersion()
	{
		Run.Start();
		// Two Ups reach Quit, which sends CloseGame to both phones; the engine quits about half a
		// second later rather than at once.
		Run.Send("1P_Key:Up");
		Run.Send("1P_Key:Up");
		Run.Send("1P_Key:Enter");
		Assert.Contains("phone 1: CloseGame", GameFifo.Sent);
		Assert.Contains("phone 2: CloseGame", GameFifo.Sent);
		Assert.False(Engine.HasQuit);
		Run.Seconds(0.6f);
		Assert.True(Engine.HasQuit);
		Run.Start();
		// Buy_All asks the service for the full version but leaves IsDemo true.
		Run.Send("1P_Key:Up");
		Run.Send("1P_Key:Enter");
		Assert.Contains("service: GetFullVersion", GameFifo.Sent);
		Assert.True(GameFifo.IsDemo);
	}

	[Fact]
	public void FullVersionOffersDoubleBattleInsteadOfBuyAll()
	{
		// In the full version Buy_All is absent, Down lands on Double battle, and choosing it sets
		// GameMode 2.
		Run.Start(full: true);
		Run.Send("1P_Key:Down");
		Assert.Equal("Button_Double battle", Highlighted());
		Assert.Null(Run.Find("Button_Buy_All"));
		Run.Send("1P_Key:Enter");
		Assert.Equal(2, MainProcess.GameMode);
		Assert.Equal("ChooseMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LanguageChangeReloadsPicturesFromTheLanguageFolder()
	{
		Run.Start();
		Assert.Equal("LANGen/text-vs", GlobalSetting.GetTextPic("vs").name);
		// A new language code takes effect within two frames, and both text pictures and character
		// pictures then come from the LANGtw folder.
		GameFifo.LangCode = "tw";
		Run.Frames(2);
		Assert.Equal("LANGtw/text-vs", GlobalSetting.GetTextPic("vs").name);
		Assert.Equal("LANGtw/text-Random", ((CharacterData)GlobalSetting.Characters[0]).PictureName.name);
	}
}
