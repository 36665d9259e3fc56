/// <summary>
/// Names seventeen game steps; with no explicit values, None is 0 and each later member counts up
/// by one.
/// </summary>
public enum EnumGameStep
{
	None,
	HowToPlay,
	Start,
	StartConform,
	StartConform2,
	Ready,
	Fighting,
	OutBound,
	RoundOver,
	RoundOverAfter,
	NextRound,
	GameOver,
	ShowDiamond,
	ShowDiamondConform,
	ShowResule,
	End,
	ShowAchievment
}
