// The SettingMenu level set-up.
using UnityEngine;

public static partial class SetUp
{
	static void SettingMenu()
	{
	}
}
