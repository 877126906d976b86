/*
 * The engine's part: builds the objects that the game's scenes hold in the editor, with their
 * inspector values, and plays frames and the player's touches.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using GameScenes;

public static class Scene
{
	/// <summary>Prefabs wait under an inactive holder, outside the running scene.</summary>
	private static Transform prefabs;

	/// <summary>Loads the start object, as opening the game does.</summary>
	public static Main StartGame()
	{
		EngineLoop.Clear();
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		GameObject mainObject = new GameObject("Main");
		mainObject.SetActive(false);
		mainObject.AddComponent<TapjoyUtility>();
		AlwaysEnableObjects alwaysEnable = mainObject.AddComponent<AlwaysEnableObjects>();
		setField(alwaysEnable, "AlwaysEnable", new[] { mainObject });
		setField(alwaysEnable, "AlwaysDisable", new GameObject[0]);
		Main main = mainObject.AddComponent<Main>();
		main.PopupPrefabs = new[] { goldStorePopupPrefab() };
		mainObject.SetActive(true);
		AdsLoaderManager ads = UnityEngine.Object.FindObjectsOfType<AdsLoaderManager>()[0];
		ads.LostCubes = adsPagePrefab("LostCubes", false);
		ads.Offer = adsPagePrefab("Offer", true);
		ads.Tip = new[] { adsPagePrefab("Tip 0", false), adsPagePrefab("Tip 1", false), adsPagePrefab("Tip 2", false) };
		Tick(1);
		return main;
	}

	/// <summary>Loads the game scene for the level, as choosing it on the map does.</summary>
	public static GameSceneManager LoadGameScene(int levelId)
	{
		if (GameSceneManager.inst != null)
		{
			// Loading a scene unloads the one before.
			UnityEngine.Object.Destroy(GameSceneManager.inst.gameObject);
			Tick(1);
		}
		LevelDataManager.SelectedLevelId = levelId;
		GameObject sceneObject = new GameObject("GameScene");
		sceneObject.SetActive(false);
		GameSceneManager game = sceneObject.AddComponent<GameSceneManager>();
		Transform background = prefab("Jungle");
		background.gameObject.AddComponent<ExpandBG>();
		game.BackgroundPrefabs = new[] { background };
		game.HeartPanel = child(sceneObject.transform, "HeartPanel", new Vector3(100, 700, 0)).gameObject.AddComponent<HeartMainPanel>();
		child(sceneObject.transform, "GUIManager", new Vector3(0, 700, 0)).gameObject.AddComponent<GUIManager>();
		GameObject elements = child(sceneObject.transform, "GameScreenElements", new Vector3(312, 584, 0)).gameObject;
		elements.AddComponent<BoardManager>();
		elements.AddComponent<Animation>();
		sceneObject.SetActive(true);
		return game;
	}

	/// <summary>Builds the loading screen between levels and shows the level's reward page in it.</summary>
	public static Transform LoadingScreen(int levelId)
	{
		Transform loader = new GameObject("AdsLoader").transform;
		child(loader, "ContentGrp", Vector3.zero);
		Button nextButton = child(loader, "NextButton", new Vector3(0, -300, 0)).gameObject.AddComponent<Button>();
		AdsLoaderManager.inst.InitializeAds(levelId, loader, nextButton);
		return loader;
	}

	/// <summary>The texts of the reward page shown in the loading screen.</summary>
	public static string AdsPageText(Transform loader)
	{
		Transform page = loader.FindChild("ContentGrp").FindChild("Ads");
		string text = page.FindChild("TopPlank").FindChild("Text").GetComponent<tk2dTextMesh>().text + " / " + page.FindChild("Text").GetComponent<tk2dTextMesh>().text
			+ " / " + page.FindChild("Text2").GetComponent<tk2dTextMesh>().text;
		Transform download = page.FindChild("ButtonDownload");
		return download == null ? text : text + " / " + download.FindChild("Anim").FindChild("Text").GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>Opens the level and waits until the board takes moves, tapping away a tutorial.</summary>
	public static GameSceneManager PlayLevel(int levelId)
	{
		GameSceneManager game = LoadGameScene(levelId);
		Tick(300);
		if (TutorialManager.inst.IsOn())
		{
			Tap(Vector3.zero);
		}
		Tick(60);
		return game;
	}

	/// <summary>Drags the cube at one cell to another, then lets the board settle.</summary>
	public static void Drag(int fromColumn, int fromRow, int toColumn, int toRow)
	{
		Vector3 to = CellPoint(toColumn, toRow);
		Input.SetMouse(CellPoint(fromColumn, fromRow), true);
		Tick(1);
		Input.SetMouse(to, true);
		Tick(1);
		Input.SetMouse(to, false);
		Tick(30);
	}

	/// <summary>The screen point over the centre of a board cell.</summary>
	public static Vector3 CellPoint(int column, int row)
	{
		Vector3 corner = GameSceneManager.CurrentBoardManager.transform.position;
		return new Vector3(corner.x + (column + 0.5f) * BoardManager.CELL_SIZE, corner.y - (row + 0.5f) * BoardManager.CELL_SIZE, 0);
	}

	public static void Tap(Vector3 point)
	{
		Input.SetMouse(point, true);
		Tick(1);
		Input.SetMouse(point, false);
		Tick(1);
	}

	/// <summary>Taps the top popup where no scene passes it the input.</summary>
	public static void TapPopup(Vector3 point)
	{
		Ray ray = Camera.main.ScreenPointToRay(point);
		PopupInSceneManager.inst.ProcessInput(true, true, false, ray);
		PopupInSceneManager.inst.ProcessInput(false, false, true, ray);
		Tick(1);
	}

	public static void Tick(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineLoop.Tick();
		}
	}

	private static Transform prefab(string name)
	{
		return child(prefabs, name, Vector3.zero);
	}

	private static Transform child(Transform parent, string name, Vector3 localPosition)
	{
		Transform transform = new GameObject(name).transform;
		transform.parent = parent;
		transform.localPosition = localPosition;
		return transform;
	}

	private static Transform goldStorePopupPrefab()
	{
		Transform popup = prefab("GoldStorePopup");
		GoldStorePopup store = popup.gameObject.AddComponent<GoldStorePopup>();
		Transform slot = prefab("GoldStoreSlot");
		slot.gameObject.AddComponent<GoldStoreSlot>();
		slot.gameObject.AddComponent<Button2D>().Size = new Vector2(400, 120);
		setField(store, "slotPrefab", slot);
		setField(store, "contentGrp", child(popup, "Content", new Vector3(-250, 200, 0)));
		setField(store, "closeButton", child(popup, "CloseButton", new Vector3(220, 280, 0)).gameObject.AddComponent<Button2D>());
		setField(store, "goldAmount", child(popup, "GoldAmount", new Vector3(0, 280, 0)).gameObject.AddComponent<TextMesh>());
		return popup;
	}

	/// <summary>A reward page with the children that AdsLoaderManager fills, each text naming the page.</summary>
	private static Transform adsPagePrefab(string name, bool download)
	{
		Transform page = prefab(name);
		textMesh(child(page, "TopPlank", new Vector3(0, 250, 0)), "Text", name + " header");
		textMesh(page, "Text", name + " title");
		textMesh(page, "Text2", name + " body");
		if (download)
		{
			textMesh(child(child(page, "ButtonDownload", new Vector3(0, -200, 0)), "Anim", Vector3.zero), "Text", name + " button");
		}
		return page;
	}

	private static void textMesh(Transform parent, string name, string text)
	{
		child(parent, name, Vector3.zero).gameObject.AddComponent<tk2dTextMesh>().text = text;
	}

	/// <summary>Sets an inspector field, as the editor does for serialized private fields.</summary>
	private static void setField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
