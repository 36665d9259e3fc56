// The MainMenu level set-up: the menu process, the six buttons of MenuProcess.SetMenus, the UI
// camera, the loading overlay and the intro camera rig.
using UnityEngine;

public static partial class SetUp
{
	static void MainMenu()
	{
		Obj("MenuProcess").AddComponent<MenuProcess>();
		GameObject ui = Obj("MotionArcher_UI_main interface");
		Picture("Achievment", ui);
		Cam(Obj("UICamera", null, 0, 0, -10));
		MenuButton(ui, "Button_Single pair of war", 1, 0, "ChooseMenu", 3);
		MenuButton(ui, "Button_Double battle", 2, 0, "ChooseMenu", 2);
		MenuButton(ui, "Button_Training mode", 3, 0, "Fighting", 1);
		MenuButton(ui, "Button_Game options", 0, 0, "SettingMenu", 0);
		MenuButton(ui, "Button_Quit game", 0, 0, "exit", -1);
		MenuButton(ui, "Button_Buy_All", 4, 0, string.Empty, -2);

		GameObject loading = Scale(Obj("Loading", null, 0.5f, 0.5f, 0), 0, 0, 1);
		loading.AddComponent<GUITexture>().texture = new Texture2D("Photos/UI/Loading");
		loading.AddComponent<Loading>();

		GameObject motion = Obj("MotionProcess");
		Cam(Obj("MotionCamera", motion));
		Obj("MotionPlayer", motion);
		motion.AddComponent<MotionProcess>();
	}

	/// <summary>A menu button: texture1 plain, texture2 ("_L") highlighted.</summary>
	public static MenuChooseMode MenuButton(GameObject parent, string name, int gameMode, int buttonType, string loadScene, float y)
	{
		GameObject go = Scale(Picture(name, parent, name, 0, y, 0), 3, 0.8f, 0.1f);
		MenuChooseMode m = go.AddComponent<MenuChooseMode>();
		m.GameMode = gameMode;
		m.ButtonType = buttonType;
		m.LoadSenceName = loadScene;
		m.texture1 = new Texture2D(name);
		m.texture2 = new Texture2D(name + "_L");
		return m;
	}
}
