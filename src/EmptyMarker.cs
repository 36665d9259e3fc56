/// <summary>
/// Declares an internal class with no fields or behavior; its parameterless constructor does
/// nothing.
/// </summary>
internal class EmptyMarker
{
	public EmptyMarker()
	{
	}
}
