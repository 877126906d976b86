/*
 * Tests the audio and ads-loader managers. Sounds and music are checked through the AudioSource
 * they drive: clip name, playing state and volume, where a volume of 0 stands for muted, switched
 * off or paused. The ads tests check the built-in defaults, a save and load round trip through the
 * user file, and a multi-page tip written to the user file before startup. Each test starts a
 * fresh game, so files saved here do not carry over.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AudioAndAdsTests
{
	[Fact]
	public void ASoundIdPlaysItsClipAndMutedSoundIsSilent()
	{
		TestGame.Start();
		// The clip is expected to carry the name of the enum member whose id was passed.
		AudioManager.inst.PlaySound((int)GAMEPLAY_SOUNDS.BoardLanded);
		AudioSource source = AudioManager.inst.AudioSourceHolder.GetComponent<AudioSource>();
		Assert.Equal("BoardLanded", source.clip.name);
		Assert.True(source.isPlaying);
		Assert.Equal(1f, source.volume);

		// The next sound is expected to reuse the same source, since its clip name is read from
		// that object.
		Scene.Tick(120);
		// With sound off the clip is still assigned but its volume is expected to be 0, not left
		// unplayed.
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
		// Switching back on and then pausing must leave the volume at 0, so pausing is visible
		// through volume as well.
		AudioManager.inst.SwicthBGM(true);
		AudioManager.inst.PauseBGM();
		Assert.Equal(0f, music.volume);

		GameSetting.inst.musicOn = false;
		// With music off, even a request for BGM.NONE keeps the volume at 0.
		AudioManager.inst.PlayBGM(BGM.NONE, false);
		Assert.Equal(0f, music.volume);
	}

	[Fact]
	public void AdsSettingsComeFromTheUserFileOnceSaved()
	{
		TestGame.Start();
		AdsLoaderManager ads = AdsLoaderManager.inst;
		// With no user file the defaults apply: level 3 needs ads and level 4 shows no tip.
		Assert.Equal("LostCubes", ads.setting.defaultAdsName);
		Assert.True(ads.IsAdsNeeded(3));
		Assert.False(ads.IsShowTipOfTheDay(4));

		ads.setting = new AdsLoaderSetting() { skipAdsLoaderList = new List<int>() { 3 }, adsLoaderList = new List<AdsLoader>() { new AdsLoader() { level = 4, adsLoaderName = "Offer" } } };
		ads.Save();
		// Clearing the setting before Load ensures the later checks read values back from the
		// saved file and not from the object assigned above.
		ads.setting = null;
		ads.Load();

		Assert.False(ads.IsAdsNeeded(3));
		Assert.True(ads.IsShowTipOfTheDay(4));
	}

	[Fact]
	public void AMultiPageTipShowsItsPageWithTheLocalizedHeaderThenTheNextPage()
	{
		// The setting file is written in beforeStart so the manager finds it during startup.
		TestGame.Start(() => FileManager.SaveUserFile("AdsLoaderSetting.xml", "<AdsLoaderSetting><adsLoaderList><AdsLoader level=\"5\" adsLoaderName=\"Tip\" pageNo=\"1\" multiPage=\"true\" /><AdsLoader level=\"6\" adsLoaderName=\"Offer\" /></adsLoaderList>"
			+ "<adsSettings><AdsSetting adsLoaderName=\"Tip\" pageNo=\"1\" headerTag=\"Download\" /><AdsSetting adsLoaderName=\"Offer\" headerTag=\"Download\" /></adsSettings></AdsLoaderSetting>", false, string.Empty, null, false));
		Transform loader = Scene.LoadingScreen(5);
		// The "Download" header tag is expected to appear as the localized "DOWNLOAD" ahead of
		// page 1's title and body.
		Assert.Equal("DOWNLOAD / Tip 1 title / Tip 1 body", Scene.AdsPageText(loader));

		// After moving to the next page and one frame, page 2 shows its own header text instead of
		// the Download tag.
		AdsLoaderManager.inst.InitNextPage(loader);
		Scene.Tick(1);
		Assert.Equal("Tip 2 header / Tip 2 title / Tip 2 body", Scene.AdsPageText(loader));

		// A single-page entry after the pages moved on still gets its own text.
		Assert.Equal("DOWNLOAD / Offer title / Offer body / DOWNLOAD", Scene.AdsPageText(Scene.LoadingScreen(6)));
	}
}
