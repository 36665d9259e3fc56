/*
 * Holds the data for one selectable character and its stage: textures, prefab and animation names,
 * the wind level range and stats with defaults. It has no behavior, and its strings start empty
 * instead of null.
 */
using UnityEngine;

public class CharacterData {
	public UnityEngine.Texture2D Picture;
	public UnityEngine.Texture2D Picture2;
	public UnityEngine.Texture2D PictureName;
	public UnityEngine.Texture2D SencePic;
	public UnityEngine.Texture2D SenceNamePic;
	/// <summary>
	/// Minimum and maximum wind level for this character's stage.
	/// </summary>
	public int   SenceWindMinLevel;
	public int   SenceWindMaxLevel;
	public int   DeviceType;

	public string Name=string.Empty;
	public string PrefabName=string.Empty;
	public string AlphaPrefabName=string.Empty;
	public int   HP=10000;			// 血
	public int   SP=10000;			// 體力
	
	public int   ATT=100;				// 攻擊力
	public int   DEF=100;				// 防禦力 0~5000
	public int   SPD=100;      	 		// 速度
	
	public int   TOL=3500;				// 耐力
	public int   SPL=3500;				// 重量
	
	/// <summary>
	/// Level values, each set to 3 by default, kept next to the raw stats above.
	/// </summary>
	public int 	 ATTLevel=3;
	public int 	 DEFLevel=3;
	public int 	 SPDLevel=3;
	
	
	public string WinAnimation=string.Empty;
	public string DefenseAnimation=string.Empty;
	
	public string SencePrefab=string.Empty;
	public string SenceCamAim=string.Empty;
	
	public int    OutOfBoundsWay=1;		// 出界方式(0:衝出去 1:倒回來)
	
	public string Sex=string.Empty;
}
