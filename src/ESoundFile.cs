/// <summary>
/// SoundProcess channels named by what they play.
/// </summary>
public enum ESoundFile
{
	voice = 6,
	Sound = 7,
	Menu = 8
}
