// The ChooseMenu level set-up: the choose process and what it looks up by name. The fighter panel
// "UI_Player" (six frames in a 2x3 grid, the fighter pictures, the two names, the two preview
// stands) and the difficulty panel sit about y 1000, the arena panel "UI_Scene" (six arena buttons
// in a 2x3 grid and the arena picture) about y 1100, where ChooseProcess moves the UI camera. The
// step prompts "1P", "2P", "Button_Level_Frame" and "1P scene selection" follow the frames.
using UnityEngine;

public static partial class SetUp
{
	/// <summary>The fighter picture beside each UI slot's frame; slot 3 (china) has none.</summary>
	static readonly string[] SlotPictures = { "PlayerJapan_Right", "PlayerRandom", "PlayerRoma_Left", null, "PlayerEngland_Right", "PlayerIndan_Left" };
	/// <summary>The arena buttons in grid order, each with its place index.</summary>
	static readonly object[] Arenas = {
		"Map_SenceChina", 2, "Map_SenceEngland", 1, "Map_SenceIndan", 4,
		"Map_SenceJapan", 5, "Map_SenceRandom", 0, "Map_SenceRoma", 3 };

	static void ChooseMenu()
	{
		ChooseProcess process = Obj("ChooseProcess").AddComponent<ChooseProcess>();
		Cam(Obj("UICamera", null, 0, 1001, -10));

		GameObject players = Obj("UI_Player");
		Anim(players, "UI_Player_Start", 0.5f);
		process.PlayerFrames = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			float x = -3 + 3 * (i % 3), y = 1002.5f - 2.5f * (i / 3);
			process.PlayerFrames[i] = ChooseButton(players, "Character frame_" + (i + 1), 1, i, x, y);
			if (SlotPictures[i] != null) Picture(SlotPictures[i], players, "Photos/Player/" + SlotPictures[i], x, y, 0.1f);
		}
		Picture("text-aboluo", players, "Photos/Player/text-aboluo", -6.5f, 1004, 0);
		Picture("text-eluos", players, "Photos/Player/text-eluos", 6.5f, 1004, 0);
		Obj("PlayerSelect1", players, -6.5f, 998.5f, 1);
		Obj("PlayerSelect2", players, 6.5f, 998.5f, 1);
		Anim(Picture("1P", players, "1P", 0, 0, -0.1f), "1P_Flash", 0.5f);
		Anim(Picture("2P", players, "2P", 0, 0, -0.1f), "2P_Flash", 0.5f);

		GameObject level = Obj("The difficulty of the game");
		Anim(level, "UI_Level", 0.5f);
		Picture("DifficultyBG", level, "DifficultyBG", 0, 997.5f, 0.2f);
		ChooseButton(level, "Button_Level", 3, 0, 0, 997.5f);
		Anim(Picture("Button_Level_Frame", level, "Button_Level_Frame", 0, 997.5f, -0.1f), "Level_Flash", 0.5f);
		process.LevelTextures = new Texture2D[] { new Texture2D("Photos/Level/Easy"), new Texture2D("Photos/Level/Normal"), new Texture2D("Photos/Level/Hard") };

		GameObject scene = Obj("UI_Scene");
		Anim(scene, "UI_Scene", 0.5f);
		Picture("SceneSelectBG", scene, "SceneSelectBG", 0, 1101, 0.2f);
		Picture("SenceChina", scene, "Photos/Place/SenceChina", 0, 1103.5f, 0);
		process.PlaceFrames = new GameObject[6];
		process.PlaceIndexs = new int[6];
		for (int i = 0; i < 6; i++)
		{
			process.PlaceIndexs[i] = (int)Arenas[2 * i + 1];
			process.PlaceFrames[i] = ChooseButton(scene, (string)Arenas[2 * i], 4, process.PlaceIndexs[i], -3 + 3 * (i % 3), 1100 - 2.5f * (i / 3));
		}
		Anim(Picture("1P scene selection", scene, "1P scene selection", 0, 0, -0.1f), "Place_Flash", 0.5f);
	}

	/// <summary>A choose button: texture1 plain, texture2 ("_L") highlighted, a 2x2 box.</summary>
	static GameObject ChooseButton(GameObject parent, string name, int chooseType, int nextStep, float x, float y)
	{
		GameObject go = Scale(Picture(name, parent, name, x, y, 0), 2, 2, 0.1f);
		MenuChooseButton b = go.AddComponent<MenuChooseButton>();
		b.ChooseType = chooseType;
		b.NextStep = nextStep;
		b.texture1 = new Texture2D(name);
		b.texture2 = new Texture2D(name + "_L");
		return go;
	}
}
