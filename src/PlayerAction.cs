using UnityEngine;

/// <summary>
/// Plain data for one player action. It has no behaviour; the values are read by the code that
/// plays actions.
/// </summary>
public class PlayerAction
{
	public int ActionType = 0;
	public int ActionLayer = 0;  // 0=第一層 1=第二層 2=第三層 3=少量影響
	public int AttackPart = 0;   // 0=上身 1=下身 2=全身
	public int AttackWay = 0;    // 0=全擺動 1=冷冷的上下揮動 2=冷冷的左右揮動 3=熱血的上下揮動 4=熱血的左右揮動 5=飛身連踢
	public int MyHP = 0;         // 摔角我優參數
	public int MySP = 0;         // 摔角我優參數
	public int MySPD = 0;        // 摔角我優參數
	public int MyAP = 0;         // 摔角我優參數
	public int EnHP = 0;         // 摔角我優參數
	public int EnSP = 0;         // 摔角我優參數
	public int EnSPD = 0;        // 摔角我優參數
	public int EnAP = 0;         // 摔角我優參數
	public float MoveBack = 0f;  // 摔角往後深度
	public float MoveLeft = 0f;  // 摔角往左寬度
	public int BowStatus = 0;    // 瞄準用參數
	
	public string ActionName = string.Empty;
	public string AnimName = string.Empty;
	public string[] CtrlKeys = new string[0];
	public string NextAction = string.Empty;
	public float PlaySpeed = 1f;
	/// <summary>
	/// Used together with PlaySpeed and the key-timing fields below. The defaults apply when data
	/// leaves a field unset.
	/// </summary>
	public int TotalSec = 1000;
	public string SoundName = string.Empty;
	public string SoundName2 = string.Empty;
	public int ChangeSceneID = -1;
	public int OverKeyCount = 10;
	
	/// <summary>
	/// ActionMinTime is expected to stay at or below ActionTime.
	/// </summary>
	public int ActionTime = 10;		 	 // 合法按鍵計算時間(最大值)
	public int ActionMinTime = 3;		 // 合法按鍵計算時間(最小值)
	/// <summary>
	/// Starts at -1, which is outside the range of non-negative action types.
	/// </summary>
	public int NeedActionType = -1;		 // 前一動作指定
}
