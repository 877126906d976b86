/*
 * The start of the game. Its Awake sets up what the rest of the code expects to be there: the
 * settings, analytics, the store's gold packs, the player's progress after converting an old save,
 * and the managers' objects.
 * The sound clips of the managers are blank placeholders, one per sound id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;

public class Main : MonoBehaviour
{
	public const string GAME_PREFIX = "game";
	/// <summary>The screen height the game's units are laid out for.</summary>
	private const float DESIGN_HEIGHT = 768f;
	private const int PLACEHOLDER_SAMPLES = 44100;

	public Transform[] PopupPrefabs;

	/// <summary>Screen pixels per game unit.</summary>
	public static float APP_SCALE
	{
		get { return Screen.height / DESIGN_HEIGHT; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		GameSetting.Load();
		if (StandardEventWrapper.GetInstance() == null)
		{
			new StandardEventWrapper();
		}
		SoomlaStore.Initialize(GoldStore.StoreAssets);
		OldFormatConverter.checkAndConvertOldSaveData();
		UserProgress progress = new UserProgress();
		progress.GenerateFromPlayerProgress(CYROTO.CYROTO.PlayerProgressStore.GetPlayerProgress());
		UserProgressHandler.GetInstance().Controller.SetUserDataModel(progress);

		createAudioManager();
		new GameObject("AdsLoaderManager").AddComponent<AdsLoaderManager>();
		new GameObject("GoldStoreManager").AddComponent<GoldStoreManager>().Init();
		new GameObject("PopupInSceneManager").AddComponent<PopupInSceneManager>().PopupPrefabs = PopupPrefabs;
		new GameObject("SceneManager").AddComponent<SceneManager>();
		new GameObject("TutorialManager").AddComponent<TutorialManager>();
		AppsFlyerTrackerCallbacks.GetInstance();
	}

	private static void createAudioManager()
	{
		GameObject audioObject = new GameObject("AudioManager");
		audioObject.SetActive(false);
		AudioManager audio = audioObject.AddComponent<AudioManager>();
		audio.bgm = Enum.GetValues(typeof(BGM)).Cast<BGM>().Select(id => placeholderClip(id.ToString())).ToArray();
		audio.CommonSounds = createSounds<CommonSFX, COMMON_SOUNDS>((sfx, id) => sfx.SFXEnum = id);
		audio.AdventureSounds = createSounds<AdventureSFX, ADVENTURE_SOUNDS>((sfx, id) => sfx.SFXEnum = id);
		audio.GameplaySounds = createSounds<GameplaySFX, GAMEPLAY_SOUNDS>((sfx, id) => sfx.SFXEnum = id);
		audio.BoosterSounds = createSounds<BoosterSFX, BOOSTER_SOUNDS>((sfx, id) => sfx.SFXEnum = id);
		audio.BossSounds = createSounds<BossSFX, BOSS_SOUNDS>((sfx, id) => sfx.SFXEnum = id);
		audio.ComboSounds = createSounds<ComboSFX, COMBO_STREAK>((sfx, id) => sfx.SFXEnum = id);
		audio.AnimationSounds = new BaseSFX[0];
		audio.EnvironmentalSounds = new List<EnvironmentalSound>();
		audio.AudioSourceHolder = new GameObject("AudioSourceHolder");
		audio.audioSourceBGM = audioObject.AddComponent<AudioSource>();
		audioObject.SetActive(true);
	}

	private static TSFX[] createSounds<TSFX, TEnum>(Action<TSFX, TEnum> setId) where TSFX : BaseSFX, new()
	{
		return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Select(id =>
		{
			TSFX sfx = new TSFX() { Name = id.ToString(), Audio = placeholderClip(id.ToString()) };
			setId(sfx, id);
			return sfx;
		}).ToArray();
	}

	private static AudioClip placeholderClip(string name)
	{
		return AudioClip.Create(name, PLACEHOLDER_SAMPLES, 1, PLACEHOLDER_SAMPLES, false);
	}
}
