/// <summary>
/// Switches shared by the scenes; mShowDyMsn turns the promotion overlay (DYMsgManager) on.
/// </summary>
public class MDefineCenter
{
	public bool mShowDyMsn = false;
	
	static MDefineCenter sharedInstance = new MDefineCenter();
	
	public static MDefineCenter Instance()
	{
		return sharedInstance;
	}
}
