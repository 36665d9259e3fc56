/// <summary>
/// Status action types (PlayerAction.ActionType) that are left by shaking the phone:
/// Power_off and OutStatus.
/// </summary>
public enum EnumPlayerStatus
{
	PS_AIShake = 5,
	PS_Shake = 8
}
