/*
 * Drives the settings menu with phone key messages and reads its state back from highlighted
 * textures, knob x positions and audio volumes. OpenOptions walks there from the trial main menu.
 * Each test then presses keys and checks SoundProcess and GlobalSetting values, the screen size
 * and the quality level. The last test restarts with kept preferences to see which changes were
 * stored.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The settings menu: its rows, its values, and Confirm, Default and Back.</summary>
public class SettingTests
{
	static void Keys(string keys)
	{
		// Each space-separated name becomes one 1P_Key message, and Run.Send runs three frames
		// after each, so keys are handled one at a time.
		foreach (string k in keys.Split(' ')) Run.Send("1P_Key:" + k);
	}

	/// <summary>Options from the trial main menu (Single, Training, Options, Quit, Buy All).</summary>
	static void OpenOptions()
	{
		// The trial menu skips Double battle, so two Downs from Single land on Options.
		Keys("Down Down Enter");
		Assert.Equal("SettingMenu", Application.loadedLevelName);
	}

	/// <summary>A move shows the new item's "_L" texture for half a second.</summary>
	static string Highlighted()
	{
		// Returns the first row or button whose texture name ends in "_L", or null when none is
		// highlighted.
		foreach (string n in new[] { "SlidingButton_1", "SlidingButton_2", "SlidingButton_3", "SlidingButton_4", "Button_Back", "Button_Default value", "Button_Confirmation" })
			if (Run.Find(n).renderer.material.mainTexture.name.EndsWith("_L")) return n;
		return null;
	}

	static float Knob(int n) { return Run.Find("SlidingButton_" + n).transform.position.x; }

	static float Volume(int channel)
	{
		return Run.Find("GlobalSetting").GetComponentsInChildren<AudioSource>().First(s => SetUp.Channel(s) == channel).volume;
	}

	[Fact]
	public void UpDownWalkTheRowsAndLeftRightTheButtonsWithWrap()
	{
		Run.Start();
		OpenOptions();
		Assert.Equal("SlidingButton_1", Highlighted());
		// Up from the first slider wraps to Back, Left from Back wraps to Confirmation, and Down
		// from the last slider returns to Back.
		foreach (string step in new[] { "Up Button_Back", "Left Button_Confirmation", "Right Button_Back", "Right Button_Default value",
			"Down SlidingButton_1", "Down SlidingButton_2", "Down SlidingButton_3", "Down SlidingButton_4", "Down Button_Back" })
		{
			Keys(step.Split(' ')[0]);
			Assert.Equal(step.Substring(step.IndexOf(' ') + 1), Highlighted());
		}
	}

	[Fact]
	public void LeftRightChangeTheValuesWithinTheirRangeAndMoveTheKnobs()
	{
		Run.Start();
		OpenOptions();
		Keys("Right");
		// One Right raises music by 0.1 to 0.6, which also sets channel 0's volume and places the
		// knob at 60 percent of the slider span.
		Assert.Equal(0.6f, SoundProcess.MusicLevel, 4);
		Assert.Equal(0.6f, Volume(0), 4);
		Assert.Equal(SetUp.SliderLeft + 0.6f * (SetUp.SliderRight - SetUp.SliderLeft), Knob(1), 4);
		// Five more Rights cap music at 1 rather than 1.1, and six Lefts on the sound row take it
		// to 0 and no lower.
		Keys("Right Right Right Right Right Down Left Left Left Left Left Left");
		Assert.Equal(1f, SoundProcess.MusicLevel);
		Assert.Equal(0f, SoundProcess.SoundLevel, 4);
		Assert.Equal(0f, Volume(1), 4);
		Assert.Equal(SetUp.SliderRight, Knob(1));
		Assert.Equal(SetUp.SliderLeft, Knob(2), 4);
		Keys("Down Left Left");
		// Resolution level 0 gives 800×480 and level 1 gives 1280×720, while level 2 keeps
		// 1280×720 and only moves the knob to the right end.
		Assert.Equal(0, GlobalSetting.ResolutionLevel);
		Assert.Equal((800, 480), (Screen.width, Screen.height));
		Assert.Equal(SetUp.SliderLeft, Knob(3));
		Keys("Right");
		Assert.Equal((1280, 720), (Screen.width, Screen.height));
		Keys("Right Right");
		Assert.Equal(2, GlobalSetting.ResolutionLevel);
		Assert.Equal((1280, 720), (Screen.width, Screen.height));
		Assert.Equal(SetUp.SliderRight, Knob(3));
		Keys("Down Right Right");
		// Quality stops at 1 after two Rights, with its knob at SliderRight.
		Assert.Equal(1, GlobalSetting.QualityLevel);
		Assert.Equal(SetUp.SliderRight, Knob(4));
	}

	[Fact]
	public void ConfirmStoresForTheNextStartDefaultRestoresBackDoesNotStore()
	{
		Run.Start();
		OpenOptions();
		// Down from the quality row reaches Back and Right reaches Default value; pressing it
		// resets every value to its GlobalSetting default.
		Keys("Right Right Down Left Down Left Down Right Down Right Enter");
		Assert.Equal(GlobalSetting.DefaultMusicLevel, SoundProcess.MusicLevel);
		Assert.Equal(GlobalSetting.DefaultSoundLevel, SoundProcess.SoundLevel);
		Assert.Equal(GlobalSetting.DefaultResolutionLevel, GlobalSetting.ResolutionLevel);
		Assert.Equal(GlobalSetting.DefaultQualityLevel, GlobalSetting.QualityLevel);
		// Four Ups return to the music row, and the edits give music 0.6, sound 0.4, resolution 0
		// and quality 1. The last Left moves from Back to Confirmation.
		Keys("Up Up Up Up Right Down Left Down Left Down Right Down Left Enter");
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		OpenOptions();
		// Three Lefts lower music, then Up goes to Back, so after the restart music is still the
		// confirmed 0.6.
		Keys("Left Left Left Up Enter");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Application.Quit();
		Run.Start(keepSaved: true);
		Assert.Equal((800, 480), (Screen.width, Screen.height));
		Assert.Equal(0.6f, SoundProcess.MusicLevel, 4);
		Assert.Equal(0.4f, SoundProcess.SoundLevel, 4);
		Assert.Equal(0, GlobalSetting.ResolutionLevel);
		Assert.Equal(1, GlobalSetting.QualityLevel);
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
	}
}
