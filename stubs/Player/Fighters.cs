// The five fighter prefabs "CharacterPerfab/Player...": PlayerData, an Animation with a state for
// every AnimName of GlobalSetting.LoadData, the hit boxes Box_Head, Box_Body, Box_Hand_L/R and
// Box_Foot_L/R (PlayerEvent and a collider each) and the held arrow (ArrowData). A fighter stands
// at its origin and faces +z.
using UnityEngine;

public static partial class SetUp
{
	static readonly object[] FighterStates = {
		"Idle", 2f, "BowStatus_01", 1f, "BowStatus_02", 1f, "BowStatus_03", 1f, "OutStatus", 1f, "Win", 2f,
		"Power_off", 1f, "Defense", 0.8f, "Bow_01", 0.6f, "Bow_02", 0.6f, "Bow_03", 0.6f, "Archery", 0.5f,
		"Head", 0.8f, "Leftarm", 0.8f, "Leftfoot", 0.8f, "Rightarm", 0.8f, "Rightfoot", 0.8f, "Body", 0.8f,
		"GooutOfBounds", 1f, "Outofbounds1", 1.5f, "Outofbounds2", 1.5f, "GoBackBounds", 1f };

	static void RegisterFighters()
	{
		foreach (string name in new string[] { "PlayerEngland", "PlayerChina", "PlayerRoma", "PlayerIndan", "PlayerJapan" })
			Engine.AddPrefab("CharacterPerfab/" + name, Fighter);
	}

	static void Fighter(GameObject root)
	{
		root.AddComponent<PlayerData>();
		Animation a = Anim(root, FighterStates);
		for (int i = 1; i <= 20; i++) a.AddClip(new AnimationClip("Bow_01_" + i.ToString("00"), 0.5f), "Bow_01_" + i.ToString("00"));
		Picture("Body", root, root.name, 0, 1f, 0);
		HitBox(root, "Box_Head", 0, 1.65f, 0, 0.3f, 0.3f, 0.3f);
		HitBox(root, "Box_Body", 0, 1.1f, 0, 0.5f, 0.7f, 0.35f);
		HitBox(root, "Box_Hand_L", -0.35f, 1.25f, 0.25f, 0.2f, 0.3f, 0.2f);
		HitBox(root, "Box_Hand_R", 0.35f, 1.25f, 0.1f, 0.2f, 0.3f, 0.2f);
		HitBox(root, "Box_Foot_L", -0.15f, 0.15f, 0, 0.2f, 0.3f, 0.3f);
		HitBox(root, "Box_Foot_R", 0.15f, 0.15f, 0, 0.2f, 0.3f, 0.3f);
		GameObject arrow = Picture("Arrow", root, "Arrow", 0.1f, 1.4f, 0.5f);
		arrow.AddComponent<ArrowData>();
	}

	static void HitBox(GameObject root, string name, float x, float y, float z, float sx, float sy, float sz)
	{
		GameObject box = Scale(Obj(name, root, x, y, z), sx, sy, sz);
		box.AddComponent<BoxCollider>();
		box.AddComponent<PlayerEvent>();
	}
}
