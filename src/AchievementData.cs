/// <summary>
/// One achievement: reached once the counter VarName counts up to Target.
/// </summary>
public class AchievementData
{
	public int ID;			// 1 起算
	public string Name = string.Empty;
	public string Description = string.Empty;
	public int Kind = 1;	// 1~3 獎盃
	public bool IsGet = false;
	public string VarName = string.Empty;
	public int Target = 1;
}
