/*
 * Drives one level of play as a scene. Awake resolves the selected level and finds the GUI and
 * board managers among child objects; Start builds the background; Init loads the board, resets
 * the score and end timers, and starts the intro flyer. Each frame, Update advances the board and
 * checks for the end of the level, then routes touch input and drains the scene and tutorial
 * message queues. Win and loss are not applied directly: EndGame pushes a WinGame or LoseGame
 * message addressed to this same scene, and MessageReciever then pauses, saves progress, posts
 * feeds and analytics, and spawns the result popup. The static fields are overwritten by each new
 * instance, so other code reaches whichever scene was built last.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using GameScenes.Utils.Board;
using Analytics;

namespace GameScenes
{
	/// <summary>
	/// Overrides the BaseScene hooks Start, Init, Update, ProcessInput, MessageReciever and
	/// Destroy.
	/// </summary>
	public class GameSceneManager : BaseScene
	{
		/// <summary>
		/// CreateBackground searches these by name with Linq First, which throws if no prefab's
		/// name matches the level's backgroundName.
		/// </summary>
		public Transform[] BackgroundPrefabs;
		public HeartMainPanel HeartPanel;
		/// <summary>
		/// Both heart buttons may be left unassigned; ProcessInput skips a null button.
		/// </summary>
		public HeartBar ButtonPlus;
		public HeartBar ButtonPlusEx;
		public ChartBoostController ChartBoost;

		/// <summary>
		/// Set in Awake from child objects and read without null checks by most members below.
		/// </summary>
		public static GUIManager mGUIManager;
		public static BoardManager boardManager;
		public static GameSceneManager inst;
		/// <summary>
		/// Set in StartGame when a tutorial is due and cleared by Resume.
		/// </summary>
		public bool OnTutorial;
		/// <summary>
		/// Reset to false in Start and LoadLevel; when true, checkEndGame and
		/// updateReachScoreGameOver run the bonus sequence before ending the level.
		/// </summary>
		public bool IsTriggerBonusTime;

		private UserProgressController userDataController;
		private BasePopup flyingPopup;
		private Transform bg;
		/// <summary>
		/// Guards SetShowGUI(true) so the show coroutine starts only while the GUI is hidden.
		/// </summary>
		private bool GUIShowing;
		/// <summary>
		/// Seconds spent in the end-of-level bonus; 0 means the bonus has not started yet.
		/// StartGame and AddMoreConstrain reset it.
		/// </summary>
		private float FinalDelay;
		/// <summary>
		/// Seconds counted by tryEndGame before EndGame may fire, compared against
		/// GameConfig.inst.EndGameDelay.
		/// </summary>
		private float EndGameDelay;
		/// <summary>
		/// True while the current touch began on a tile, so hold and release drive a drag only for
		/// such touches.
		/// </summary>
		private bool pressedTile;
		private bool isStartGameBooster;
		/// <summary>
		/// Keeps updateBoardManager idle until the right bar's show animation has finished.
		/// </summary>
		private bool isFinishBrief;
		private bool isShowTutorial;
		/// <summary>
		/// Filled in Init, then converted into bombs and cleared by spawnStartGameBoosterIntoBoard.
		/// </summary>
		private List<BoosterTypeDef> startGameBoosterList;
		private bool isTutorialDone;
		/// <summary>
		/// Seconds between the bonus popup and the start of the bonus sequence.
		/// </summary>
		private float BonusDelay = 2f;
		
		public GameSceneManager()
		{
			inst = this; 	
		}
		
		/// <summary>
		/// Reads through the static boardManager, so this throws until Awake has assigned it.
		/// </summary>
		public static int Score {
			get {
				return boardManager.Score;
			}
		}
		public static float PercentComplete {
			get {
				return boardManager.GetPercentageOfCompletion ();
			}
		}

		public static int CurrentHiScore { get; private set; }
		public static List<int> GameTarget {
			get {
				return boardManager.GameTarget;
			}
		}
	
		public static int JellyCount {
			get {
				return boardManager.JellyCount;
			}
		}

		public static int JellyMaxCount {
			get {
				return boardManager.JellyMaxCount;
			}
		}

		public static float GameConstraint {
			get {
				return boardManager.GameConstraint;
			}
		}

		/// <summary>
		/// False after Awake and Pause, true after Resume; gates board updates and board input.
		/// </summary>
		public static bool IsRunning  { get; private set; }

		public static BoardManager CurrentBoardManager {
			get {
				return boardManager;
			}
		}

		public JNCLevelData CurrentLevelData { get; private set; }
		
		public GameSceneState GameSceneCurrentState { get; set; }
		

		/// <summary>
		/// Reads CurrentLevelData, which Awake sets; Unity runs Awake before Start.
		/// </summary>
		public override void Start ()
		{
			base.Start ();
			CreateBackground (CurrentLevelData.backgroundName);
			HeartPanel.HidePanel (true);
			
			SceneStateManager.SetCurrentSceneState(SceneStateManager.SceneStateType.GamePlayScene);
			Input.ResetInputAxes();
			Debug.LogWarning("GameSceneManager.Start() : ResetInput");
			Input.multiTouchEnabled = false;
			Input.ResetInputAxes();

			// Holds board updates until the GUI show coroutine sets this flag.
			isFinishBrief = false;
			GameSceneCurrentState = GameSceneState.Start;

			IsTriggerBonusTime = false;

			StandardEventWrapper.GetInstance().SceneID = ScreenType.GameScreen.ToString();
		}

		/// <summary>
		/// Centres the background in scaled units. With Screen.width 1080 and APP_SCALE 2, x =
		/// 1080/2/2 = 270; Screen.width/2 is integer division, so an odd width loses half a pixel
		/// before scaling.
		/// </summary>
		private void CreateBackground (string name)
		{
			Transform bgPrefab = BackgroundPrefabs.First (m => m.name == name);
			bg = Instantiate (bgPrefab);
			Vector3 pos = new Vector3 (Screen.width/2/Main.APP_SCALE, Screen.height/2/Main.APP_SCALE, 900f);  // Z = 900 fro back ground
			bg.transform.parent = this.transform;
			bg.transform.localPosition = pos;
		}

		/// <summary>
		/// Order matters: the board is loaded before the layouts are updated. isFinishBrief is
		/// cleared again after the flyer starts, and Score and EndGameDelay are reset so a reloaded
		/// level starts fresh.
		/// </summary>
		public override void Init ()
		{
			Input.ResetInputAxes();
			Debug.LogWarning("GameSceneManager.Init() : ResetInput");
			LoadLevel ();
			GUIManager.inst.UpdateLayout ();
			// bg comes from CreateBackground in Start, so Start must have run before Init.
			bg.GetComponent<ExpandBG> ().UpdateLayout ();
			FinishBriefTutorial();
			isFinishBrief = false;
			CurrentHiScore = userDataController.GetLevelHighScore (CurrentLevelData.id);
			boardManager.Score = 0;
			EndGameDelay = 0f;
			startGameBoosterList = BoosterManager.inst.GetStartGameBooster ();
			GUIManager.inst.ShowBoosterIcon ();
			GUIManager.inst.SetupDisplayTargetPanelNumber ();
		}

		/// <summary>
		/// Only starts the FlyBoard coroutine and returns at once.
		/// </summary>
		public void FinishBriefTutorial()
		{
			StartCoroutine(FlyBoard());
		}

		/// <summary>
		/// Shows only when the GUI is hidden. Any other call, including a second show request,
		/// clears GUIShowing and runs the hide path with no delay.
		/// </summary>
		public void SetShowGUI (bool show)
		{
			if (show && !GUIShowing) {
				GUIShowing = true;
				StartCoroutine (SetShowGUI (true, 0.5f)); // give more time before scene begin
			} else {
				GUIShowing = false;
				StartCoroutine (SetShowGUI (false, 0f)); 
			}
		}
		
		
		/// <summary>
		/// In the show path, waits for the delay, then polls every frame until "BARRight-In" stops.
		/// After that it lets the board run, starts the level's tutorial if one is due, and shows
		/// the goal reminder. Resume is passed as the tutorial's callback; if StartTutorial returns
		/// false, Resume is called here instead, but only while the scene state is GamePlayScene.
		/// </summary>
		public IEnumerator SetShowGUI (bool show, float delay)
		{
			yield return new WaitForSeconds (delay);
			
			if (show) {
				mGUIManager.SetShowGUI (show);
				
				transform.FindChild ("GameScreenElements").GetComponent<Animation> ().Play ("BARRight-In");
				
				while (transform.FindChild ("GameScreenElements").GetComponent<Animation> ().IsPlaying ("BARRight-In")) {
					yield return null;
				}
				
				
				isFinishBrief = true;
				
				if(isShowTutorial){
					boardManager.SetparentGlobalPositionToBoardData();
					if (!TutorialManager.inst.StartTutorial ("Level" + CurrentLevelData.id + "GamePlay", boardManager.GetCurrentBoardData (), Resume)) {
						
						if (SceneStateManager.CurrentScene == SceneStateManager.SceneStateType.GamePlayScene) {
							Resume();
						}
					}
					// Cleared so the tutorial is attempted once per StartGame.
					isShowTutorial = false;
				}

				GUIManager.inst.SetupDisplayTargetPanelNumber ();

				SetShowGoalReminder ();
				
			} else {
				// The hide path neither waits for the animation nor clears isFinishBrief.
				mGUIManager.SetShowGUI (show);
				
				transform.FindChild ("GameScreenElements").GetComponent<Animation> ().Play ("BARRight-Out");
			}
			
			if(!isStartGameBooster){
				isStartGameBooster = true;
			}
			
		}

		/// <summary>
		/// Keeps a reference to the intro flyer popup for 2.5 seconds, then drops it and plays the
		/// board-landed sound.
		/// </summary>
		IEnumerator FlyBoard()
		{
			yield return new WaitForSeconds(0.5f);

			flyingPopup = PopupInSceneManager.inst.SpawnPopup(PopupType.IntroFlyerPopup,string.Empty);

			yield return new WaitForSeconds(2.5f);

			flyingPopup = null;

			AudioManager.inst.PlaySound((int)GAMEPLAY_SOUNDS.BoardLanded);
		}
		
		/// <summary>
		/// Target and board data are cleared before the null check, so a missing level leaves an
		/// empty board and returns false. For levels with counted targets, GameTarget gets one zero
		/// per targetNumber entry; other objectives leave it empty.
		/// </summary>
		public bool LoadLevel ()
		{
			AudioManager.inst.PlayBGM (BGM.GAMEPLAY,true);
			boardManager.GameTarget.Clear();
			boardManager.ClearAllBoardData();
			GameSceneCurrentState = GameSceneState.LoadLevel;
			IsTriggerBonusTime = false;

			if (CurrentLevelData == null) {
		
				return false;
			} else {
				boardManager.LoadBoardData(CurrentLevelData.boardName);
				boardManager.GameConstraint = CurrentLevelData.objConfig;

				if(PPLSDK.IsLoggedIn)
				{
					// A logged-in player with an unused gift for this level spends it for five
					// extra moves before the move count is displayed.
					bool giftUsed = PPLSDK.GiftManager.UseGift("five_more_move", CurrentLevelData.id, 1);
					if(giftUsed)
					{
						boardManager.GameConstraint += 5;
					}
				}
				
				// Runs after the gift bonus so the displayed count includes it.
				mGUIManager.DisplayMoveCountInGuage1();

				if(CurrentLevelData.objective == JNCLevelData.OBJECTIVE.DropToBottom
				   || CurrentLevelData.objective == JNCLevelData.OBJECTIVE.DestroyCube
				   || CurrentLevelData.objective ==  JNCLevelData.OBJECTIVE.DefeatBoss)
					for(int i = 0; i < CurrentLevelData.targetNumber.Count; i++)
						boardManager.GameTarget.Add(0);

				return true;
			}
		}
		
		/// <summary>
		/// Releases the board's pool when the scene is torn down.
		/// </summary>
		public override void Destroy ()
		{
			boardManager.DestroyPool();
		}
		
		
		/// <summary>
		/// CurrentLevelData and the managers must be set here, because Start, Init and the static
		/// properties read them.
		/// </summary>
		protected void Awake ()
		{
			CurrentLevelData = LevelDataManager.GetSelectedLevelData ();
			userDataController = UserProgressHandler.GetInstance().Controller;
			
			Input.multiTouchEnabled = false;
			// Requires child objects named "GUIManager" and "GameScreenElements" carrying these
			// components.
			mGUIManager = (transform.FindChild ("GUIManager")).GetComponent<GUIManager> ();
			boardManager = (transform.FindChild ("GameScreenElements")).GetComponent<BoardManager> ();
			IsRunning = false;
			BoardSymbolUtil.InitialBoardSymbolData ();

			CurrentHiScore = userDataController.GetLevelHighScore (CurrentLevelData.id);		
		}
		
		/// <summary>
		/// A tutorial is flagged when TutorialManager.IsAlwaysShow is set or the stored star value
		/// for this level is 0. In that case the game stays paused until the tutorial's Resume
		/// callback. Otherwise it resumes now; the fallback branch sets running and Play directly,
		/// without Resume's music fade or goal reminder.
		/// </summary>
		public void StartGame ()
		{		
			SceneStateManager.SetCurrentSceneState(SceneStateManager.SceneStateType.GamePlayScene);
			if (TutorialManager.IsAlwaysShow || userDataController.GetLevelStar (CurrentLevelData.id, -1) == 0) {
				OnTutorial = true;
				isShowTutorial = true;
			} else {

				if (SceneStateManager.CurrentScene == SceneStateManager.SceneStateType.GamePlayScene) {
					Resume();
				} else{
					IsRunning = true;
					GameSceneCurrentState = GameSceneState.Play;
				}
			}
			
			FinalDelay = 0f;

		}
		
		/// <summary>
		/// Leaves the state at Pause, which Resume checks to decide whether to re-show the goal
		/// reminder.
		/// </summary>
		public void Pause ()
		{
			IsRunning = false;	
			GameSceneCurrentState = GameSceneState.Pause;
		}

		
		/// <summary>
		/// Polls once per frame until PopupInSceneManager's check for that popup type returns true,
		/// then resumes.
		/// </summary>
		public IEnumerator WaitForResumeBoardGame(string popupType)
		{
			while(!PopupInSceneManager.inst.CheckIsGameCanPause(popupType)) yield return 0;
			Resume();
		}
		
		/// <summary>
		/// The reminder count is reset and the reminder shown only when coming back from Pause. The
		/// state is switched to Play last, so the check still sees the earlier state.
		/// </summary>
		public void Resume ()
		{
			OnTutorial = false;
			IsRunning = true;
			
			AudioManager.inst.StartFadeInBGM ();
			Debug.LogWarning ("GameSceneManager:Resume ");
			Debug.LogWarning ("Current GameSceneState : " + GameSceneCurrentState);
			if (GameSceneCurrentState == GameSceneState.Pause) {
				Debug.LogWarning ("GameSceneManager:Resume : SetShowGoalReminder ");
				GoalRemindingUtil.ResetShowGoalRemindingTypeCount();
				SetShowGoalReminder ();
			}
			GameSceneCurrentState = GameSceneState.Play;
		}
		
					
		/// <summary>
		/// False only for ReachScore levels whose score is below scoreTarget[0]. For example, a
		/// target of 5000 with a score of 4200 gives false; any other objective gives true.
		/// </summary>
		private bool isPassScoreRequirement()
		{
			return !(CurrentLevelData.objective == JNCLevelData.OBJECTIVE.ReachScore && boardManager.Score < CurrentLevelData.scoreTarget[0]);
		}
		
		


		/// <summary>
		/// Order per frame: board step and end check, then touch input, then scene messages, then
		/// tutorial messages.
		/// </summary>
		public override void Update ()
		{
			base.Update ();
			
			updateBoardManager ();
			
			ProcessInput ();
			
			CheckSceneStateMessage ();
			
			checkTutorialMessage ();
		}
		
		/// <summary>
		/// End checks run only on frames where boardManager.UpdateData() returns true.
		/// GameConstraint is truncated, so a remaining 0.7 counts as exhausted. When moves run out
		/// or a time bomb explodes without the objective being met, tryEndGame is called with a
		/// result that can only be a loss.
		/// </summary>
		private void updateBoardManager ()
		{
			if (!IsRunning || !isFinishBrief) {
				return;
			}

			if (!boardManager.UpdateData()) {
				return;
			}

			var passedScoreRequirement = isPassScoreRequirement();
			var isExhaustedMoveCount = (int)boardManager.GameConstraint == 0;
			var isExplodedByProjectile = boardManager.IsTimeBombExploding();

			// An exploding time bomb forces a loss even when the objective is met, since EndGame
			// receives the result ANDed with this flag.
			if (isExplodedByProjectile)
				passedScoreRequirement = false;

			// With ignoreScoreRequirement true, WinConditionChecker never reports a ReachScore
			// level as won, so such levels end only through this branch.
			if (isExhaustedMoveCount && CurrentLevelData.objective == JNCLevelData.OBJECTIVE.ReachScore)
			{
				updateReachScoreGameOver(passedScoreRequirement);
				return;
			}

			if (isExhaustedMoveCount || isExplodedByProjectile)
			{
				// Does not win yet
				if (!WinConditionChecker(ignoreScoreRequirement: true))
				{
					tryEndGame(passedScoreRequirement);
					return;
				}
			}
		
			checkEndGame(passedScoreRequirement);
		}

		/// <summary>
		/// Proceeds only when the objective is met and no cubes are waiting to fall. If the bonus
		/// is enabled and bombs or moves remain, the end waits until processEndGameBonus reports
		/// completion.
		/// </summary>
		private void checkEndGame(bool passedScoreRequirement)
		{
			if (!WinConditionChecker(ignoreScoreRequirement: true))
				return;
			
			if (boardManager.IsWaitingForCubeFall())
				return;
		
						
			if (IsTriggerBonusTime)
			{
				if (boardManager.HasUnprocessedTileBombs() || boardManager.GameConstraint > 0)
				{
					if (!processEndGameBonus())
						return;
				}
			}
			
			tryEndGame(passedScoreRequirement);
		}

		/// <summary>
		/// Frame-driven and returns true only when finished. The first call stops the swap
		/// counters, shows the bonus popup and switches to BonusTime. After that it waits
		/// BonusDelay seconds (about 120 frames at 60 fps for 2 s), then for ProcessBonusSequence,
		/// then, while moves remain, until ProcessMoveCompensation returns false.
		/// </summary>
		private bool processEndGameBonus()
		{
			if (FinalDelay == 0f)
			{
				LevelStatUtil.StopCount();
				PopupInSceneManager.inst.SpawnPopup(PopupType.BonusPopup,string.Empty);
				GameSceneCurrentState = GameSceneState.BonusTime;
			}

			if (FinalDelay < BonusDelay)
			{
				FinalDelay += Time.deltaTime;
				return false;
			}
						
			if (!boardManager.ProcessBonusSequence())
				return false;
				
			if (boardManager.GameConstraint > 0)
			{
				if (boardManager.ProcessMoveCompensation())
					return false;
			}
			return true;
		}

		
		
		/// <summary>
		/// Waits on the bonus only while bombs are unprocessed; moves are already zero on this
		/// path, so no move compensation is involved.
		/// </summary>
		private void updateReachScoreGameOver(bool passedScoreRequirement)
		{
			if (IsTriggerBonusTime && boardManager.HasUnprocessedTileBombs() && !processEndGameBonus())
				return;
			
			tryEndGame(passedScoreRequirement);
		}

		/// <summary>
		/// Counts frame time up to GameConfig.inst.EndGameDelay. After that it ends the level only
		/// while no booster is triggered or the triggered booster passes
		/// CheckNoTimeLimitationBooster.
		/// </summary>
		private void tryEndGame(bool passedScoreRequirement)
		{
			if (EndGameDelay < GameConfig.inst.EndGameDelay) {
				EndGameDelay += Time.deltaTime;
				return;
			}

			if (!boardManager.IsBoosterTriggered() || boardManager.CheckNoTimeLimitationBooster())
			{
				EndGame(WinConditionChecker(false) && passedScoreRequirement);
			}
		}
		
		
		/// <summary>
		/// Input passes through a priority chain: heart buttons, tutorial, popups, then the GUI,
		/// and finally the board. The board gets input only while the game is running, the board is
		/// ready and its state is WaitForUserInput or ProcessInput. Tile input stops once the
		/// objective is met. The method returns false after board handling, so the touch is
		/// reported as not consumed.
		/// </summary>
		public override bool ProcessInput (bool pressed, bool hold, bool released, Vector2 inputPosition, int fingerId)
		{
			Ray ray = GetRay (inputPosition);

			// A heart button consumes the touch unless the top popup is the heart refill popup, in
			// which case input falls through to the next handlers.
			if (ButtonPlus != null && ButtonPlus.ProcessInput (pressed, hold, released, ray)) {
				if (PopupInSceneManager.inst.GetLatestPopupName() != PopupType.HeartRefillPopup)
					return true;
			}

			if (ButtonPlusEx != null && ButtonPlusEx.ProcessInput (pressed, hold, released, ray)) {
				if (PopupInSceneManager.inst.GetLatestPopupName() != PopupType.HeartRefillPopup)
					return true;
			}
			
			if (TutorialManager.inst.ProcessInput (pressed, hold, released, ray))
				return true;
			
			if (PopupInSceneManager.inst.ProcessInput (pressed, hold, released, ray))
				return true;
				
			
			if (!IsRunning)
				return false;
			
			Match3Flow.GameState state = boardManager.GetCurrentGameState ();
			if (!boardManager.IsBoardReady() || (state != Match3Flow.GameState.WaitForUserInput && state != Match3Flow.GameState.ProcessInput))
				return false;

			if (mGUIManager.ProcessInput (pressed, hold, released, ray))
				return true;

			var isNotWin = !WinConditionChecker (ignoreScoreRequirement:true);
			// A hold drags only when the press landed on a tile.
			if (hold && boardManager != null && isNotWin && pressedTile) {
				boardManager.HitTest (inputPosition, ray);
			}
			
			if (pressed && !pressedTile  && isNotWin ) {
				pressedTile = boardManager.HitTest (inputPosition, ray);
			}

			if (released && pressedTile) {
				boardManager.ReleaseDragMouse ();
				boardManager.RenderMovementRange (null);
				boardManager.EnableForceReleaseInput = false;
				pressedTile = false;
			} else if (released && !pressedTile) {
				bool isNoTimeLimitSkill = boardManager.CheckNoTimeLimitationBooster();

				if (!isNoTimeLimitSkill) {
					GUIManager.inst.UnSelectAllBooster ();
				}

			}

			// The tutorial guide stays hidden while a finger is down and returns on release.
			if (pressed) {
				TutorialManager.inst.HideGuide();
			}
			if (released) {
				TutorialManager.inst.ShowGuide();
			}

	
			//To clean drag profile
			if (!pressed && !released && !hold) {
				boardManager.ReleaseDragMouse ();
				boardManager.EnableForceReleaseInput = false;
				boardManager.RenderMovementRange (null);
			}

			return false;
			
		}
		
		/// <summary>
		/// Messages for other scenes return false. Every message addressed to this scene returns
		/// true, including types with no case below.
		/// </summary>
		public override bool MessageReciever (MessageData data)
		{
			if (data.To != (int)SceneStateManager.SceneStateType.GamePlayScene) {
				return false;
			}
			
			switch ((SceneStateManager.GameSceneCommandEvent)data.EventType) {
			// Pauses first; OptionComfirm later resumes through WaitForResumeBoardGame once the
			// option popup allows it.
			case SceneStateManager.GameSceneCommandEvent.ShowOption:
				Pause ();
				PopupInSceneManager.inst.SpawnSpecialPopup(PopupType.OptionPopup, string.Empty);
				break;
			case SceneStateManager.GameSceneCommandEvent.NoMoveWarning:
				mGUIManager.PlayNoMove();
				Pause();
				
				break;
			case SceneStateManager.GameSceneCommandEvent.SceneStart:
				StartGame ();
				break;
				
			case SceneStateManager.GameSceneCommandEvent.OptionComfirm:
				StartCoroutine(WaitForResumeBoardGame(PopupType.OptionPopup));
				break;
			// The high score is saved on every win. The unlock, furthest-level mark, feed posts,
			// friend pass posts and ads event run only when this level is the last unlocked node,
			// which is a first clear.
			case SceneStateManager.GameSceneCommandEvent.WinGame:
				Pause ();
				GameSceneCurrentState = GameSceneState.Win;
				userDataController.SetLevelHighScore (CurrentLevelData.id, boardManager.Score);
				
				if(CurrentLevelData.id == userDataController.GetLastUnlockedNodeId(false)){
					UserItemHandler.GetInstance().Controller.IsJustPassLevel = true;

					userDataController.UnlockNextLevel(CurrentLevelData.id);
					//If this is a first time to clear this level
					StandardEventWrapper.GetInstance().SetFurthestLevel();

					//Post complete first time point to freind feed on facebook
					if(CurrentLevelData.objective == JNCLevelData.OBJECTIVE.DefeatBoss){
						FacebookFeedHelper.PostCompleteBossLevel(CurrentLevelData.id);
					}else{
						FacebookFeedHelper.PostCompleteLevel(CurrentLevelData.id, userDataController.GetLevelStar(CurrentLevelData.id));
					}
					
					Booster booster = BoosterManager.inst.GetBoosterAvailableAfterLevel(CurrentLevelData.id);
					if(booster != null){
						FacebookFeedHelper.PostUnlockBooster(booster.BoosterType);
					}

					if(PPLSDK.IsLoggedIn)
					{
						// Only the first progress entry's FriendSocialIds are used, and each id
						// gets its own pass post.
						List<FriendProgress> friendProgressList = FriendProgressHandler.GetInstance().Controller.GetFriendProgress(CurrentLevelData.id, CurrentLevelData.id);
						if( friendProgressList != null && friendProgressList.Count > 0)
						{
							foreach(string socialId in friendProgressList[0].FriendSocialIds)
							{
								FriendData friendData = PPLSDK.FriendStore.GetFriendDataBySocialId(socialId);
								FacebookFeedHelper.PostPassPlayer(friendData.Name, socialId, CurrentLevelData.id);
							}
						}
					}
					
					AdsEventCenter.GetInstance().AchievedLevel(CurrentLevelData.id.ToString());
				}
				
				// Skipped only on level 1 when its play count is exactly 1; every other win sets
				// ReturnHeart and saves.
				if(CurrentLevelData.id != 1 || userDataController.GetLevelPlayCount(1) != 1){
					GameSetting.inst.ReturnHeart = true;
					GameSetting.Save();
				}

				PopupInSceneManager.inst.SpawnPopup(PopupType.DebriefPopup,"Win");

				// scoreTarget must hold at least three entries, since index 2 is reported.
				AnalyticsHelper.getInstance().LevelSuccess(
									boardManager.Score,
									boardManager.MoveUsed,
									CurrentLevelData.objConfig.ToString(),
									userDataController.GetLevelPlayCount(CurrentLevelData.id),
									CurrentLevelData.scoreTarget[2],
									LevelStatUtil.GetCountValue(SwapType.BaseSwap),
				                   	LevelStatUtil.GetCountValue(SwapType.DragSwap),
				                   	LevelStatUtil.GetCountValue(SwapType.ThreeAndForceSwap),
				                   	LevelStatUtil.GetCountValue(SwapType.BoosterSwap),
				                   	LevelStatUtil.GetCountValue(SwapType.TimeBombSwap),
				                   	LevelStatUtil.GetMoveMediantValue());
				LevelStatUtil.GetMoveMediantValue();
				break;
			case SceneStateManager.GameSceneCommandEvent.LoseGame:
				Pause ();
				GameSceneCurrentState = GameSceneState.Lose;

				// "Move" for move-count levels and "Time" for any other constraint; passed to the
				// fail popup as its argument.
				string constraintString = CurrentLevelData.constraint == JNCLevelData.CONSTRAINT.MoveCount? "Move" : "Time";

				AnalyticsHelper.getInstance().LevelFailed(
									boardManager.Score,
									boardManager.GetPercentageOfCompletion(),
				               		LevelStatUtil.GetCountValue(SwapType.BaseSwap),
				               		LevelStatUtil.GetCountValue(SwapType.DragSwap),
				               		LevelStatUtil.GetCountValue(SwapType.ThreeAndForceSwap),
				               		LevelStatUtil.GetCountValue(SwapType.BoosterSwap),
				               		LevelStatUtil.GetCountValue(SwapType.TimeBombSwap),
				               		LevelStatUtil.GetMoveMediantValue());
				
				if(UserItemHandler.GetInstance().Controller.Hearts <= 0){
					AnalyticsHelper.getInstance().HeartOut();
				}

				StartCoroutine(spawnFailConfirmPopup(constraintString));

				break;
			case SceneStateManager.GameSceneCommandEvent.ReShuffle:
				Pause ();	

				PopupInSceneManager.inst.SpawnPopup(PopupType.DebriefPopup,"Shuffle");
				break;
			
			// The constraint is raised before pausing, and the game resumes only once the fail
			// confirm popup allows it.
			case SceneStateManager.GameSceneCommandEvent.AddMoreConstrain:
				AddMoreConstrain();
				Pause ();		
				StartCoroutine(WaitForResumeBoardGame(PopupType.FailConfirmPopup));
				GUIManager.inst.ShowPlusFiveMoveAnimation();
				break;
			case SceneStateManager.GameSceneCommandEvent.RemoveGui:
				SetShowGUI (false);
				break;
			}
			
			return true;
		}

		/// <summary>
		/// Time-attack levels wait half a second before the fail popup is spawned.
		/// </summary>
		IEnumerator spawnFailConfirmPopup(string gameType){
			if(CurrentLevelData.constraint == JNCLevelData.CONSTRAINT.TimeAttack){
				yield return new WaitForSeconds(0.5f);
			}
			PopupInSceneManager.inst.SpawnPopup(PopupType.FailConfirmPopup,gameType);
		}


		/// <summary>
		/// Move-count levels gain 5 moves, plus 5 on time bomb values when a countdown is running,
		/// and the boss receives the new constraint; other levels gain 15. The hourglass percent is
		/// GameConstraint over objConfig; for example, 5 left of 20 gives 25. Both timers are reset
		/// so the bonus and the end countdown start over.
		/// </summary>
		void AddMoreConstrain ()
		{
			if (CurrentLevelData.constraint == JNCLevelData.CONSTRAINT.MoveCount) {
				if (CubeManager.inst.TimeBombCountDown > 0) {
					boardManager.AddTimeBombValues (5);
				}
				boardManager.GameConstraint += 5f;
				boardManager.SetupNewConstraintForBoss ((int)boardManager.GameConstraint);
			} else {
				boardManager.GameConstraint += 15f;
			}
			
			float percent = 100f * GameConstraint / CurrentLevelData.objConfig;
			GUIManager.inst.ForceHourGlassToIdle (percent);
			FinalDelay = 0f;
			EndGameDelay = 0f;
		}

		/// <summary>
		/// Routes the result through the message queue, so MessageReciever applies it later rather
		/// than in the current frame.
		/// </summary>
		void EndGame (bool win)
		{
			MessageData msg = new MessageData() { To = (int)SceneStateManager.SceneStateType.GamePlayScene, From = (int)SceneStateManager.SceneStateType.GamePlayScene, EventType = win ? (int)SceneStateManager.GameSceneCommandEvent.WinGame : (int)SceneStateManager.GameSceneCommandEvent.LoseGame };
			SceneManager.inst.PushMessageData (msg);
			if(boardManager != null){
				boardManager.StopRandomActiveIdleSubState();
			}
		}
		
		/// <summary>
		/// ReachScore is judged by score only when ignoreScoreRequirement is false; otherwise it
		/// falls to the final branch and returns false. For counted targets, progress [10,4]
		/// against targets [10,5] gives false, and an empty GameTarget gives true.
		/// </summary>
		bool WinConditionChecker (bool ignoreScoreRequirement)
		{
			if(!ignoreScoreRequirement && CurrentLevelData.objective == JNCLevelData.OBJECTIVE.ReachScore ){
				return boardManager.Score >= CurrentLevelData.scoreTarget[0];
			}
			else if(CurrentLevelData.objective == JNCLevelData.OBJECTIVE.Jelly){
				return boardManager.JellyCount <= 0;
			}
			else if(CurrentLevelData.objective == JNCLevelData.OBJECTIVE.DropToBottom || CurrentLevelData.objective == JNCLevelData.OBJECTIVE.DestroyCube){
				bool isWin = true;
				for(int i = 0; i < GameTarget.Count; i++){
					if(GameTarget[i] < CurrentLevelData.targetNumber[i])
						isWin = false;
				}
				return isWin;
			}
			else if(CurrentLevelData.objective == JNCLevelData.OBJECTIVE.DefeatBoss){
				return boardManager.ObjectiveCleared();
			}
			else {
				return false;
			}
		}
		
		/// <summary>
		/// Lists each target not yet reached. For Jelly levels it adds a jelly entry and suppresses
		/// the reminder while 10 or more mud and tar tiles remain, for example 12. The idle
		/// animation and board position update run whether or not a reminder is shown.
		/// </summary>
		void SetShowGoalReminder ()
		{
			if (boardManager == null) {
				return;
			}

			var targetGoalObjectiveDataList = new List<GoalObjectiveData> ();
			var noObjectiveResolve = true;
			for(int i=0 ; i<CurrentLevelData.targetType.Count ; i++)
			{
				if (CurrentLevelData.targetNumber[i] <= GameTarget[i])
					continue;
					
				// The target type's name must match a CubeType member, or Enum.Parse throws.
				CubeType objectiveType = (CubeType)Enum.Parse(typeof(CubeType), CurrentLevelData.targetType[i].ToString());
				GoalObjectiveData goalObjectiveData = new GoalObjectiveData();
				goalObjectiveData.ObjectiveType = GoalRemindingUtil.GetRelateCubeTypeForGoalReminding(objectiveType);
				goalObjectiveData.CurrentNumber = GameTarget[i];
				goalObjectiveData.TargetNumber = CurrentLevelData.targetNumber[i];
				goalObjectiveData.RemainTarget = CurrentLevelData.targetNumber[i] - GameTarget[i];
				targetGoalObjectiveDataList.Add(goalObjectiveData);
			}
			
			
			switch(CurrentLevelData.objective)
			{
				case JNCLevelData.OBJECTIVE.Jelly:
				var jellyData = new GoalObjectiveData();
				jellyData.ObjectiveType = new List<CubeType>();
				jellyData.ObjectiveType.Add(CubeType.TargetTile1);
				jellyData.ObjectiveType.Add(CubeType.TargetTile2);
				// Cleared count is the maximum minus the jelly still left.
				jellyData.CurrentNumber = JellyMaxCount - JellyCount;
				jellyData.TargetNumber = JellyMaxCount;
				jellyData.RemainTarget = boardManager.GetCurrentBoardData().GetTotalMudAndTarInBoard();
				targetGoalObjectiveDataList.Add(jellyData);
				if(jellyData.RemainTarget >= 10)
					noObjectiveResolve = false;
				break;
			}
			
			if(noObjectiveResolve){
				var goalObjectiveByPriorityList = GoalRemindingUtil.ShowGoalObjectiveForPauseMenu(targetGoalObjectiveDataList, boardManager.GetCurrentBoardData());
				GUIManager.inst.ShowGoalReminder(goalObjectiveByPriorityList);
			}
			
			boardManager.StartPlayRandomActiveIdleSubState();
			boardManager.SetparentGlobalPositionToBoardData();
		}


		/// <summary>
		/// Give-up requests become popups only while the game is running in Play with no tutorial
		/// on. The queue is cleared whenever it is non-empty, so requests that arrive during a
		/// pause or tutorial are dropped, not deferred.
		/// </summary>
		void CheckSceneStateMessage ()
		{
			// check scene state message
			List<MessageData> msgDataList = SceneStateManager.GetMessageDataListFromDestination((int)SceneStateManager.SceneStateType.GamePlayScene);
			
			if (msgDataList != null && msgDataList.Count > 0) {
				// Process show give up confirm popup event
				if (!TutorialManager.inst.IsOn() && IsRunning && GameSceneCurrentState == GameSceneState.Play) {
					foreach (MessageData msgData in msgDataList) {
						if ((SceneStateManager.GameSceneCommandEvent)msgData.EventType != SceneStateManager.GameSceneCommandEvent.ShowGameCallback) {
							continue;
						}
						List<object> evtDataList = msgData.Data;
						// The first data item must be a boxed int for this unboxing cast to
						// succeed.
						SceneStateManager.SceneStateType toSceneState = (SceneStateManager.SceneStateType)(int)evtDataList [0];
						
						if (toSceneState != SceneStateManager.SceneStateType.GiveupComfirmPopup) {
							continue;
						}
						
						PopupInSceneManager.inst.SpawnSpecialPopup(PopupType.GiveupConfirmPopup, string.Empty);
					}
					
				}
				
				SceneStateManager.ClearMessageDataFromDestination((int)SceneStateManager.SceneStateType.GamePlayScene);
			}
		}

		/// <summary>
		/// Applies each queued tutorial command, then clears the tutorial's output list so no
		/// command runs twice.
		/// </summary>
		void checkTutorialMessage ()
		{
	
			if (TutorialManager.inst == null) return;
			List<MessageData> msgDataList = TutorialManager.inst.OutputMessageList;
			if (msgDataList != null && msgDataList.Count > 0) {
				foreach (MessageData msgData in msgDataList) {
					switch (msgData.EventType) {
					case (int)GameSceneCommandEvent.DisableCubeCombine :
						if (boardManager != null) {
							boardManager.EnableCubeCombine = false;
						}
						break;
					case (int)GameSceneCommandEvent.EnableCubeCombine :
						if (boardManager != null) {
							boardManager.EnableCubeCombine = true;
						}
						break;
					case (int)GameSceneCommandEvent.StartSpawnBriefBooster :
						if (boardManager != null) {
							spawnStartGameBoosterIntoBoard();
						}
						// Runs even when boardManager is null, unlike the booster spawn above.
						startUnlockBoosterTutorial();
						break;
					}
				}

				TutorialManager.inst.ClearTutorialMessage ();
			}
		}

		/// <summary>
		/// Maps each start booster to bombs: color gives one SuperTileBomb, line gives a horizontal
		/// and a vertical bomb, and surround gives two SurroundTileBombs. For example, [Line,
		/// Surround] yields four bombs. The list is then cleared, so a repeated spawn message
		/// creates none.
		/// </summary>
		void spawnStartGameBoosterIntoBoard()
		{
			if (CurrentLevelData.id == 1) {
				AdsEventCenter.GetInstance().CompletedTutorial();
			}

			List<CubeType> cubeType = new List<CubeType>();
			foreach(BoosterTypeDef startGameBoosterType in startGameBoosterList)
			{
				switch (startGameBoosterType) {
				case BoosterTypeDef.Random_Color_Tilebombs:
					cubeType.Add(CubeType.SuperTileBomb);
					break;
				case BoosterTypeDef.Random_Line_Tilebombs:
					cubeType.Add(CubeType.HorizontalTilebomb);
					cubeType.Add(CubeType.VerticalTilebomb);
					break;
				case BoosterTypeDef.Random_Surround_Tilebombs:
					cubeType.Add(CubeType.SurroundTileBomb);
					cubeType.Add(CubeType.SurroundTileBomb);
					break;
				}
			}

			StartCoroutine(boardManager.CreateBombForStartBooster(cubeType));

			startGameBoosterList.Clear();
		}

		/// <summary>
		/// Resets the latest unlock to NoBooster before starting its tutorial, so each unlock
		/// tutorial starts once; the tutorial is named after the enum member and takes no callback.
		/// </summary>
		void startUnlockBoosterTutorial(){
			BoosterTypeDef booster = BoosterManager.inst.LatestInGameBoosterUnlock;
			if(booster != BoosterTypeDef.NoBooster){
				BoosterManager.inst.LatestInGameBoosterUnlock = BoosterTypeDef.NoBooster;
				TutorialManager.inst.StartTutorial(booster.ToString(),boardManager.GetCurrentBoardData(),null);
			}
		}
	}
}

/// <summary>
/// UnityEvent subclass taking two Transform arguments, giving a concrete non-generic type that can
/// be declared and subscribed to.
/// </summary>
public class OnGhostReachedTargetEvent : UnityEvent<Transform,Transform>
{
	
}
