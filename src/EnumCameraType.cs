/// <summary>
/// Camera layouts of MainProcess.SetCameraType; Auto uses the game mode as the layout.
/// </summary>
public enum EnumCameraType
{
	CameraType_Auto = 0,
	Camera1P = 1,
	Camera50Percent = 2,
	CameraType_Touch = 3,
	CameraType_P1Short1 = 4,
	CameraType_P2Short1 = 5
}
