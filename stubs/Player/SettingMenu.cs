// The SettingMenu level set-up: the setting process, the picture with the row labels, the UI
// camera, the four slider knobs (music, sound, resolution, quality) and the three buttons of the
// last row. SettingProcess.Start reads the track's ends from the first two knobs, so knob 1 stands at
// the left end and knob 2 at the right end. Nothing covers the screen's bottom-left corner, where
// the mouse rests at start.
using UnityEngine;

public static partial class SetUp
{
	/// <summary>The x of the sliders' track ends: value 0 at the left, 1 at the right.</summary>
	public const float SliderLeft = -2f, SliderRight = 4f;

	static void SettingMenu()
	{
		Obj("SettingProcess").AddComponent<SettingProcess>();
		GameObject ui = Picture("Music Design");
		Cam(Obj("UICamera", null, 0, 0, -10));
		Slider(ui, "SlidingButton_1", SliderLeft, 3f);
		Slider(ui, "SlidingButton_2", SliderRight, 1.5f);
		Slider(ui, "SlidingButton_3", SliderLeft, 0f);
		Slider(ui, "SlidingButton_4", SliderLeft, -1.5f);
		MenuButton(ui, "Button_Back", 0, 0, "MainMenu", -3.5f).transform.localPosition = new Vector3(-4f, -3.5f, 0);
		MenuButton(ui, "Button_Default value", 0, 6, string.Empty, -3.5f);
		MenuButton(ui, "Button_Confirmation", 0, 5, "MainMenu", -3.5f).transform.localPosition = new Vector3(4f, -3.5f, 0);
	}

	/// <summary>A slider knob: Texture1 plain, Texture2 ("_L") highlighted.</summary>
	static MenuChooseOption Slider(GameObject parent, string name, float x, float y)
	{
		GameObject go = Scale(Picture(name, parent, name, x, y, 0), 0.4f, 0.6f, 0.1f);
		MenuChooseOption o = go.AddComponent<MenuChooseOption>();
		o.Texture1 = new Texture2D(name);
		o.Texture2 = new Texture2D(name + "_L");
		return o;
	}
}
