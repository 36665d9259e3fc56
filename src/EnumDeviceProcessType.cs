/// <summary>
/// None is 0, the default; Unity stores enum fields as integers, so keep member order.
/// </summary>
public enum EnumDeviceProcessType
{
	None,
	Single,
	Double,
	NoTouch
}
