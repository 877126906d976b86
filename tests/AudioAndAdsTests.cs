using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AudioAndAdsTests
{
	[Fact]
	public void ASoundIdPlaysItsClipAndMutedSoundIsSilent()
	{
		TestGame.Start();
		AudioManager.inst.PlaySound((int)GAMEPLAY_SOUNDS.BoardLanded);
		AudioSource source = AudioManager.inst.AudioSourceHolder.GetComponent<AudioSource>();
		Assert.Equal("BoardLanded", source.clip.name);
		Assert.True(source.isPlaying);
		Assert.Equal(1f, source.volume);

		Scene.Tick(120);
		GameSetting.inst.soundOn = false;
		AudioManager.inst.PlaySound((int)COMMON_SOUNDS.ButtonTap);
		Assert.Equal("ButtonTap", source.clip.name);
		Assert.Equal(0f, source.volume);
	}

	[Fact]
	public void MusicPlaysTheTrackAndFollowsTheSwitchAndPause()
	{
		TestGame.Start();
		AudioSource music = AudioManager.inst.audioSourceBGM;

		AudioManager.inst.PlayBGM(BGM.GAMEPLAY, false);
		Assert.Equal("GAMEPLAY", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(1f, music.volume);

		AudioManager.inst.SwicthBGM(false);
		Assert.Equal(0f, music.volume);
		AudioManager.inst.SwicthBGM(true);
		AudioManager.inst.PauseBGM();
		Assert.Equal(0f, music.volume);

		GameSetting.inst.musicOn = false;
		AudioManager.inst.PlayBGM(BGM.NONE, false);
		Assert.Equal(0f, music.volume);
	}

	[Fact]
	public void AdsSettingsComeFromTheUserFileOnceSaved()
	{
		TestGame.Start();
		AdsLoaderManager ads = AdsLoaderManager.inst;
		Assert.Equal("LostCubes", ads.setting.defaultAdsName);
		Assert.True(ads.IsAdsNeeded(3));
		Assert.False(ads.IsShowTipOfTheDay(4));

		ads.setting = new AdsLoaderSetting() { skipAdsLoaderList = new List<int>() { 3 }, adsLoaderList = new List<AdsLoader>() { new AdsLoader() { level = 4, adsLoaderName = "Offer" } } };
		ads.Save();
		ads.setting = null;
		ads.Load();

		Assert.False(ads.IsAdsNeeded(3));
		Assert.True(ads.IsShowTipOfTheDay(4));
	}
}
