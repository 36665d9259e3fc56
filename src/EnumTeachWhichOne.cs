/// <summary>
/// What MTeachProcess.CloseMe removes: 1 the step animation, 2 and 3 the two shake guides.
/// </summary>
public enum EnumTeachWhichOne
{
	PauseGameEventHide = 1,
	PauseGameEventHide2 = 2,
	PauseGameEventHide3 = 3
}
