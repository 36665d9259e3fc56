/// <summary>
/// Camera moves of PlayerData.MoveCamera.
/// </summary>
public enum EnumMoveCameraType
{
	CameraType_OtherCam = 4,
	CameraType_PlayerCam = 5,
	CameraType_CreateArrow = 6,
	CameraType_GameOver = 7,
	CameraType_CaptureBow = 8
}
