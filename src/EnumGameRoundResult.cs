/// <summary>
/// The result of one round: 0 none, 1 player 1, 2 player 2.
/// </summary>
public enum EnumGameRoundResult
{
	EnumGameRoundResult_None,
	EnumGameRoundResult_P1,
	EnumGameRoundResult_P2
}
