/*
 * Checks GlobalSetting's action lookup, SoundProcess's queued sound lists and volume scaling, and
 * AchievementManager reporting an achievement only once, even across a saved reload.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>Game rules: the action table, the sound queue, achievements.</summary>
public class RuleTests
{
	[Fact]
	public void ActionTableFindsByControlKeyAndByAnimationName()
	{
		Run.Start();
		// Two keys, q and p, reach the same action, while an unknown key such as x gives null
		// instead of throwing.
		Assert.Equal("Bow Action 1", GlobalSetting.GetAction("q").ActionName);
		Assert.Equal("Bow Action 1", GlobalSetting.GetAction("p").ActionName);
		Assert.Equal("Bow Action 3", GlobalSetting.GetAction("Bow_03").ActionName);
		Assert.Equal(20, GlobalSetting.GetAction("Bow_01_20").BowStatus);
		Assert.Null(GlobalSetting.GetAction("x"));
		GlobalSetting.LoadData();
		Assert.Equal("Defense", GlobalSetting.GetAction("k").AnimName);
	}

	[Fact]
	public void CommaListPlaysInTurnOnOneChannelAndANewCallDropsTheQueue()
	{
		Run.Start();
		Run.Sounds.Clear();
		// Only Ready starts at once; Go follows on the same channel 6 within 1.2 seconds.
		SoundProcess.SoundPlay(6, "Ready,Go");
		Assert.Equal(new[] { "6:sound/Ready" }, Run.Sounds);
		Run.Seconds(1.2f);
		Assert.Equal(new[] { "6:sound/Ready", "6:sound/Go" }, Run.Sounds);
		// The second call on channel 6 drops the pending B, even though channel 7 plays in
		// between.
		SoundProcess.SoundPlay(6, "A,B");
		SoundProcess.SoundPlay(7, "C");
		Run.Seconds(1.5f);
		Assert.DoesNotContain("6:sound/B", Run.Sounds);
	}

	[Fact]
	public void VolumeScalesByMusicOrSoundLevelAndClamps()
	{
		Run.Start();
		SoundProcess.MusicLevel = 0.5f;
		SoundProcess.SoundLevel = 0.8f;
		AudioSource[] sources = Run.Find("GlobalSetting").GetComponentsInChildren<AudioSource>();
		// Channel 0 scales by MusicLevel and the others by SoundLevel: 1 × 0.5 gives 0.5 and 0.5 ×
		// 0.8 gives 0.4, while 3 × 0.8 clamps to 1 and −1 clamps to 0.
		SoundProcess.SetSoundVolume(0, 1);
		Assert.Equal(0.5f, sources[0].volume);
		SoundProcess.SetSoundVolume(1, 0.5f);
		Assert.Equal(0.4f, sources[1].volume);
		SoundProcess.SetSoundVolume(1, 3);
		Assert.Equal(1f, sources[1].volume);
		SoundProcess.SetSoundVolume(1, -1);
		Assert.Equal(0f, sources[1].volume);
	}

	[Fact]
	public void AchievementIsReportedOnceAndStaysEarnedAfterAFreshLoad()
	{
		Run.Start();
		AchievementManager.CheckAchievement();
		AchievementManager.AddVarCount("hit head", 1);
		ArrayList got = AchievementManager.CheckAchievement();
		AchievementData a = (AchievementData)Assert.Single(got);
		Assert.Equal("hit head", a.VarName);
		Assert.True(a.IsGet);
		// A repeat check reports nothing, and after ExitGame a restart with kept preferences still
		// has IsGet set without reporting it again.
		Assert.Empty(AchievementManager.CheckAchievement());
		AchievementManager.ExitGame();
		Run.Start(keepSaved: true);
		Assert.Empty(AchievementManager.CheckAchievement());
		// Achievement IDs count from one, so ID n sits at index n − 1.
		Assert.True(((AchievementData)AchievementManager.AchievementList[a.ID - 1]).IsGet);
	}
}
