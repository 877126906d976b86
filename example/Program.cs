/*
 * Runs one thing a player does, given on the command line, and prints what came back. The
 * stand-ins print what they receive: [swrve] analytics, [feed] posts, [backend] gold, [browser].
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using GameScenes;

// A missing argument becomes an empty string, so running with no arguments reaches the default
// case, which prints the usage and exits with code 1.
string command = args.Length > 0 ? args[0] : string.Empty;
string argument = args.Length > 1 ? args[1] : string.Empty;
Console.WriteLine("saves in " + Application.persistentDataPath);

// The old-format save is written before Scene.StartGame, so it is already on disk when the game
// starts. The convert-save case below then lists the NoId folder and reads level 1 back through
// the progress controller.
if (command == "convert-save")
{
	// An old save, as the game wrote it before PlayerProgress, for a player who never signed in.
	UserProgress old = new UserProgress();
	// Level 1 holds a high score of 60, two stars and three plays. Level 2 sets only its id and
	// leaves every other field at its default.
	old.UserLevelList.Add(new UserLevel() { LevelId = 1, HighScore = 60, Star = 2, PlayCount = 3 });
	old.UserLevelList.Add(new UserLevel() { LevelId = 2 });
	// "NoId" is the same folder name that the convert-save case later combines with
	// persistentDataPath to list the files.
	new CYROTO.LocalStorage("NoId").SaveUserData(old, string.Empty);
}

// Every command runs after this, so each one sees the start object and its managers already built
// and ticked once.
Scene.StartGame();

switch (command)
{
	case "play":
		// int.Parse throws FormatException when the level argument is missing or not a number.
		GameSceneManager game = Scene.PlayLevel(int.Parse(argument));
		foreach (string move in args.Skip(2))
		{
			// Each move is "column,row>column,row". Splitting on both '>' and ',' gives four
			// numbers, so "2,3>2,4" drags from column 2, row 3 to column 2, row 4. With fewer than
			// four numbers, the indexing throws.
			int[] cells = move.Split('>', ',').Select(int.Parse).ToArray();
			Scene.Drag(cells[0], cells[1], cells[2], cells[3]);
			Console.WriteLine("move " + move + ": score " + GameSceneManager.Score + ", left " + GUIManager.inst.MoveText + ", targets " + GUIManager.inst.TargetText);
		}
		// The 600 extra frames let the scene run on after the last move before its state and the
		// stored progress are read.
		Scene.Tick(600);
		Console.WriteLine("level " + argument + ": " + game.GameSceneCurrentState + ", high score " + UserProgressHandler.GetInstance().Controller.GetLevelHighScore(int.Parse(argument))
			+ ", stars " + UserProgressHandler.GetInstance().Controller.GetLevelStar(int.Parse(argument)) + ", last unlocked " + UserProgressHandler.GetInstance().Controller.GetLastUnlockedNodeId(false));
		break;
	case "login":
	case "logout":
		// Logout shares this path, so it always follows a login call.
		LoginHelper.GetInstance().Login(success => Console.WriteLine("login: " + success));
		if (command == "logout")
		{
			LoginHelper.GetInstance().Logout();
		}
		Console.WriteLine("logged in: " + CYROTO.CYROTO.IsLoggedIn + " as " + CYROTO.CYROTO.UserId);
		break;
	case "buy":
		GoldStoreManager.Instance.OpenPopup();
		// One frame passes so the opened popup's slots exist before FindObjectsOfType searches
		// them for the requested ProductId.
		Scene.Tick(1);
		GoldStoreSlot slot = UnityEngine.Object.FindObjectsOfType<GoldStoreSlot>().FirstOrDefault(s => s.ProductId == argument);
		if (slot == null)
		{
			Console.WriteLine("no offer for " + argument);
			break;
		}
		// The tap goes straight to PopupInSceneManager, because no loaded scene passes input to
		// the popup.
		Scene.TapPopup(slot.transform.position);
		Scene.Tick(2);
		Console.WriteLine("gold: " + PPLSDK.GoldStore.GetGoldLeft() + ", top popup: " + PopupInSceneManager.inst.GetLatestPopupName());
		break;
	case "feed":
		// The feed posts follow a login whose result is ignored.
		LoginHelper.GetInstance().Login(success => { });
		switch (argument)
		{
			case "world": FacebookFeedHelper.PostUnlockWorld(2); break;
			case "booster": FacebookFeedHelper.PostUnlockBooster(BoosterTypeDef.Random_Line_Tilebombs); break;
			case "pass": FacebookFeedHelper.PostPassPlayer("Friend", "42", 3); break;
			case "level": FacebookFeedHelper.PostCompleteLevel(3, 2); break;
			case "boss": FacebookFeedHelper.PostCompleteBossLevel(5); break;
			case "heart": FacebookFeedHelper.PostShareHeart(); break;
			case "party": FacebookFeedHelper.PostJoinParty(); break;
			case "bomb": FacebookFeedHelper.PostCreateBomb(FacebookFeedHelper.BombName.cross); break;
			default: Console.WriteLine("feed kinds: world booster pass level boss heart party bomb"); break;
		}
		break;
	case "ads":
		int level = int.Parse(argument);
		Console.WriteLine("level " + level + ": ads needed " + AdsLoaderManager.inst.IsAdsNeeded(level) + ", tip of the day " + AdsLoaderManager.inst.IsShowTipOfTheDay(level));
		// The loading screen is built only when the tip of the day applies. The page text is
		// printed before and after InitNextPage, with one frame between.
		if (AdsLoaderManager.inst.IsShowTipOfTheDay(level))
		{
			Transform loader = Scene.LoadingScreen(level);
			Console.WriteLine("page: " + Scene.AdsPageText(loader));
			AdsLoaderManager.inst.InitNextPage(loader);
			Scene.Tick(1);
			Console.WriteLine("next page: " + Scene.AdsPageText(loader));
		}
		AdsLoaderManager.inst.Save();
		// This path is composed here, not reported by Save.
		Console.WriteLine("saved " + Path.Combine(Application.persistentDataPath, "AdsLoaderSetting.xml"));
		break;
	case "sound":
		AudioManager.inst.PlaySound(int.Parse(argument));
		AudioSource source = AudioManager.inst.AudioSourceHolder.GetComponent<AudioSource>();
		// The check reads the AudioSource on AudioSourceHolder; a missing or silent source prints
		// "no sound".
		Console.WriteLine(source != null && source.isPlaying ? "playing " + source.clip.name + " at volume " + source.volume : "no sound " + argument);
		break;
	case "music":
		// As the option popup does: the setting is kept, and the playing music follows it.
		AudioManager.inst.PlayBGM(BGM.GAMEPLAY, false);
		// Only the exact argument "on" turns music on; any other value, including an empty one,
		// turns it off.
		GameSetting.inst.musicOn = argument == "on";
		GameSetting.Save();
		AudioManager.inst.SwicthBGM(GameSetting.inst.musicOn);
		Scene.Tick(60);
		Console.WriteLine("music " + AudioManager.inst.audioSourceBGM.clip.name + ": playing " + AudioManager.inst.audioSourceBGM.isPlaying + " at volume " + AudioManager.inst.audioSourceBGM.volume);
		break;
	case "convert-save":
		string folder = Path.Combine(Application.persistentDataPath, "NoId");
		// Directory.GetFiles throws if the NoId folder does not exist.
		Console.WriteLine("NoId files: " + string.Join(", ", Directory.GetFiles(folder).Select(Path.GetFileName)));
		Console.WriteLine("level 1 high score " + UserProgressHandler.GetInstance().Controller.GetLevelHighScore(1) + ", last unlocked " + UserProgressHandler.GetInstance().Controller.GetLastUnlockedNodeId(false));
		break;
	case "appsflyer":
		AppsFlyerTrackerCallbacks callbacks = AppsFlyerTrackerCallbacks.GetInstance();
		callbacks.DidReceiveConversionDataEvent += data => Console.WriteLine("conversion data: " + data);
		callbacks.DidReceiveConversionDataWithErrorEvent += data => Console.WriteLine("conversion error: " + data);
		callbacks.DidFinishValidateReceiptEvent += data => Console.WriteLine("receipt valid: " + data);
		callbacks.DidFinishValidateReceiptWithErrorEvent += data => Console.WriteLine("receipt error: " + data);
		callbacks.OnAppOpenAttributionEvent += data => Console.WriteLine("open attribution: " + data);
		callbacks.OnAppOpenAttributionFailureEvent += data => Console.WriteLine("open attribution failed: " + data);
		callbacks.OnInAppBillingSuccessEvent += data => Console.WriteLine("billing valid: " + data);
		callbacks.OnInAppBillingFailureEvent += data => Console.WriteLine("billing failed: " + data);
		// The argument names the callback method, and the optional third argument becomes its
		// text. The handlers above print whichever event it raises.
		callbacks.gameObject.SendMessage(argument, args.Length > 2 ? args[2] : string.Empty);
		break;
	case "openurl":
		ApplicationHelper.OpenURL(argument);
		break;
	default:
		Console.WriteLine("commands: play <level> <column,row>column,row>..., login, logout, buy <productId>, feed <kind>, ads <level>, sound <id>, music <on|off>, convert-save, appsflyer <message> <text>, openurl <url>");
		return 1;
}
return 0;
