/// <summary>
/// MainProcess.GameMode values; MenuChooseMode sets them from 1 to 4, and 4 is the full-version
/// request, which has no mode of its own.
/// </summary>
public enum EnumGameMode
{
	EnumGameMode_1P = 1,
	EnumGameMode_2P = 2,
	EnumGameMode_Training = 3
}
