/*
 * Turns the fixed table into a list of achievements and tracks progress in PlayerPrefs.
 * AddVarCount adds to a counter stored under "Achievement:" plus its name. CheckAchievement
 * compares each entry's counter with its target and saves an "AchievementGet:" flag under the
 * entry's ID. ExitGame then writes the preferences out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Named counters and the achievements they reach. Counts and earned flags are kept in PlayerPrefs,
/// so they last across runs.
/// </summary>
public class AchievementManager
{
	// 計數名稱, 成就名稱, 說明, 獎盃, 目標次數
	static object[,] Table = new object[,] {
		{"logingame   1", "logingame   1", "進入遊戲一次", 1, 1},
		{"logingame", "logingame", "進入遊戲", 1, 1},
		{"logoutgame   1", "logoutgame   1", "離開遊戲一次", 1, 1},
		{"shot down", "打倒對手", "打敗對手一次", 1, 1},
		{"hit enemy", "hit enemy", "擊中對方機械人", 1, 1},
		{"finishgame", "參與一局比賽", "完成一場比賽", 1, 1},
		{"hit head", "hit head", "射中對手頭部一次", 1, 1},
		{"hit foot", "hit foot", "射中對手腳部一次", 1, 1},
		{"hit miss", "hit miss", "沒有射中一次", 1, 1},
		{"powerless", "powerless", "體力耗盡一次", 1, 1},
		{"finish teaching mode", "finish teaching mode", "完成訓練模式", 1, 1},
		{"CharacterA", "使用角色A進行一場遊戲", "完成一場使用角色A的遊戲", 1, 1},
		{"CharacterB", "使用角色B進行一場遊戲", "完成一場使用角色B的遊戲", 1, 1},
		{"CharacterC", "使用角色C進行一場遊戲", "完成一場使用角色C的遊戲", 1, 1},
		{"CharacterD", "使用角色D進行一場遊戲", "完成一場使用角色D的遊戲", 1, 1},
		{"CharacterE", "使用角色E進行一場遊戲", "完成一場使用角色E的遊戲", 1, 1},
		{"CourtA", "鋼鐵背後", "鋼鐵背後", 1, 1},
		{"CourtB", "歸來吧", "歸來吧", 1, 1},
		{"CourtC", "冰霜之牙", "冰霜之牙", 1, 1},
		{"CourtD", "沙漠之王", "沙漠之王", 1, 1},
		{"CourtE", "髒亂的軌道", "髒亂的軌道", 1, 1},
	};
	
	/// <summary>
	/// Built when the class is first used, after Table, because static fields initialize in
	/// declaration order. IDs follow row order and the saved flags are keyed by ID, so inserting a
	/// row renumbers the rows below it and moves their earned flags.
	/// </summary>
	public static ArrayList AchievementList = LoadList();
	
	static ArrayList LoadList()
	{
		ArrayList list = new ArrayList();
		for(int i=0; i<Table.GetLength(0); i++) {
			AchievementData a = new AchievementData();
			a.ID = i + 1;
			a.VarName = (string)Table[i, 0];
			a.Name = (string)Table[i, 1];
			a.Description = (string)Table[i, 2];
			a.Kind = (int)Table[i, 3];
			a.Target = (int)Table[i, 4];
			list.Add(a);
		}
		return list;
	}
	
	public static void AddVarCount(string VarName, int Count)
	{
		// Adds Count to the stored total, which starts at 0; e.g. 2 stored and Count 1 store 3.
		PlayerPrefs.SetInt("Achievement:" + VarName, PlayerPrefs.GetInt("Achievement:" + VarName, 0) + Count);
	}
	
	/// <summary>
	/// Returns the achievements reached since the last call; each one is returned only once.
	/// </summary>
	public static ArrayList CheckAchievement()
	{
		ArrayList NewList = new ArrayList();
		foreach(AchievementData a in AchievementList) {
			a.IsGet = PlayerPrefs.GetInt("AchievementGet:" + a.ID, 0) == 1;
			if(a.IsGet) continue;
			if(PlayerPrefs.GetInt("Achievement:" + a.VarName, 0) < a.Target) continue;
			a.IsGet = true;
			PlayerPrefs.SetInt("AchievementGet:" + a.ID, 1);
			NewList.Add(a);
		}
		return NewList;
	}
	
	public static void ExitGame()
	{
		PlayerPrefs.Save();
	}
}
