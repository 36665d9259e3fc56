/// <summary>
/// The winner of a match; UnKnow is sent with a score whose shot count does not check out.
/// </summary>
public enum EnumGamePlayerResult
{
	EnumGamePlayerResult_None,
	EnumGamePlayerResult_P1,
	EnumGamePlayerResult_P2,
	EnumGamePlayerResult_UnKnow
}
