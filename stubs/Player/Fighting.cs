// The Fighting level set-up and the prefabs a fight loads: the arrow, the five arenas, the particles
// and the training guide's figures. Player1 and Player2 stand 16 m apart facing each other; each
// arena has "GameBound" trigger boxes beyond each fighter's back edge (|z| > 13) and under the floor.
using UnityEngine;

public static partial class SetUp
{
	/// <summary>
	/// Builds the fight level and the prefabs it loads as named object trees with placeholder
	/// textures, in place of scene and prefab files. Each arena platform is 26 long, so its ends
	/// lie at z ±13. The end bounds, 5 deep at z ±15.5, cover z 13 to 18 beyond them.
	/// </summary>
	static readonly string[] ArenaNames = { "England", "China", "Roma", "Indan", "Japan" };

	static void RegisterFight()
	{
		Engine.AddPrefab("CharacterPerfab/SimulationArrow", SimulationArrow);
		foreach (string arena in ArenaNames) Engine.AddPrefab("SencesPrefab/Sence" + arena, Arena);
		foreach (string particle in new string[] { "MoveParticle", "AttactedParticle", "GroundParticle", "WaterParticle" })
			Engine.AddPrefab("ParticlePrefab/" + particle, Particle);
		Engine.AddPrefab("whriteMan/step1-2-3", go => Anim(go, "shejian", 2f, "miaozhun", 2f));
		Engine.AddPrefab("whriteMan/step4", go => Anim(go, "action", 2f));
		Engine.AddPrefab("whriteMan/step5", go => Anim(go, "shejian", 2f));
		Engine.AddPrefab("whriteMan/shake", go => Anim(go, "Take 001", 1f));
		Engine.AddPrefab("whriteMan/shake2", go => Anim(go, "Take 001", 1f));
	}

	static void Fighting()
	{
		GameObject teach = Obj("TeachCamera");
		Cam(teach);
		GameObject ui = Obj("Teach2DUI", teach);
		foreach (string part in new string[] { "step1Word", "step2Word", "step3Word", "step5Word", "BG", "step1Title", "step2Title" })
			Picture(part, ui, "Photos/Teach/" + part);
		teach.AddComponent<MTeachProcess>().m2DUI = ui;
		Cam(Obj("3DTeacherCamera"));
		Obj("TEACHlight").AddComponent<Light>();

		LightmapSettings.lightmaps = new LightmapData[] { new LightmapData() };
		GameObject main = Obj("MainProcess");
		MainProcess process = main.AddComponent<MainProcess>();
		process.UIPostion1 = new Vector4(8, 0, 0, 0);
		SkyboxControl sky = main.AddComponent<SkyboxControl>();
		sky.SkyboxMaterials = new Material[ArenaNames.Length];
		sky.LightmapMaterials = new Texture2D[ArenaNames.Length];
		for (int i = 0; i < ArenaNames.Length; i++)
		{
			sky.SkyboxMaterials[i] = new Material(new Texture2D("Skybox/Sky" + ArenaNames[i]));
			sky.LightmapMaterials[i] = new Texture2D("Lightmap/" + ArenaNames[i]);
		}

		GameObject all = Obj("CameraAll", null, 0, 8, -20);
		Cam(all);
		Anim(all, "CamStart", 3f);
		Cam(Obj("Camera1"));
		Cam(Obj("Camera2"));
		for (int i = 1; i <= 2; i++)
		{
			GameObject aim = Obj("AminedPic" + i, null, 0.5f, 0.5f, 0);
			aim.AddComponent<GUITexture>().texture = new Texture2D("Photos/UI/Aim");
			aim.AddComponent<PlayerAim>();
			Obj("PlayerMoveParticle" + i).AddComponent<ParticleEmitter>();
		}
		GameObject p1 = Obj("Player1", null, 0, 0, -8);
		Picture("Model", p1, "Model");
		GameObject p2 = Obj("Player2", null, 0, 0, 8);
		p2.transform.rotation = Quaternion.Euler(0, 180, 0);
		Picture("Model", p2, "Model");
		Obj("TestBox");
	}

	static void SimulationArrow(GameObject root)
	{
		root.AddComponent<Renderer>().material.mainTexture = new Texture2D("Arrow");
		Scale(root, 0.1f, 0.1f, 0.1f);
		root.AddComponent<BoxCollider>().isTrigger = true;
		root.AddComponent<ArrowData>();
		Obj("Trail", root).AddComponent<TrailRenderer>();
	}

	static void Arena(GameObject root)
	{
		Scale(Picture("Platform", root, "Place/" + root.name, 0, -0.25f, 0), 10, 0.5f, 26);
		Bound(root, 0, 1, -15.5f, 30, 4, 5);
		Bound(root, 0, 1, 15.5f, 30, 4, 5);
		Bound(root, 0, -1, 0, 40, 1, 40);
		GameObject ads = Obj("Advertising", root, 0, 3, 0);
		Picture("FC", ads, "Photos/Advertising/AD_A", -6, 0, 0);
		Picture("FC", ads, "Photos/Advertising/AD_B", 6, 0, 0);
	}

	static void Bound(GameObject root, float x, float y, float z, float sx, float sy, float sz)
	{
		Scale(Obj("GameBound", root, x, y, z), sx, sy, sz).AddComponent<BoxCollider>().isTrigger = true;
	}

	static void Particle(GameObject root)
	{
		root.AddComponent<ParticleEmitter>();
		root.AddComponent<ParticleWait>().DestroyTime = 2f;
	}
}
