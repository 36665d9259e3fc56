/// <summary>
/// While the logo is shown, the pairing screen draws nothing.
/// </summary>
public class LogoProcess
{
	public static bool IsShow = false;
}
