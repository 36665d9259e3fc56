// The ChooseMenu level set-up.
using UnityEngine;

public static partial class SetUp
{
	static void ChooseMenu()
	{
	}
}
