// The Fighting level set-up.
using UnityEngine;

public static partial class SetUp
{
	static void Fighting()
	{
	}
}
