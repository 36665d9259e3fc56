/// <summary>
/// MainProcess.GameLevel values, 0 to 2.
/// </summary>
public enum EnumGameLevel
{
	EnumGameLevel_Easy = 0,
	EnumGameLevel_Last = 1,
	EnumGameLevel_Hard = 2
}
