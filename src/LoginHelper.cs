/*
 * Wraps the CYROTO login and logout calls with the game's follow-up work. Login stores the
 * caller's callback statically until onLoginCallback answers. On success, it logs analytics,
 * rebuilds user and friend progress and raises OnLoginSucessEvent before telling the caller.
 */
using UnityEngine;
using System;

public class LoginHelper : MonoBehaviour
{

	public static event Action OnLoginSucessEvent;
	private static Action<bool> loginCallback;
	private static LoginHelper instance;

	public bool IsLoggingIn()
	{
		return loginCallback != null;
	}

	/// <summary>
	/// A second call before the answer replaces the stored callback, so only the latest caller is
	/// told.
	/// </summary>
	public void Login(Action<bool> loginCallback)
	{		
		LoginHelper.loginCallback = loginCallback;
		CYROTO.CYROTO.Login(onLoginCallback);
	}
	
	public void Logout()
	{
		CYROTO.CYROTO.Logout();
		updateUserProgressData();
		AnalyticsHelper.getInstance().FBLogout();
		StandardEventWrapper.GetInstance().LogoutEvent();
	}
	
	private void onLoginCallback(bool success)
	{
		if(success) {
			AnalyticsHelper.getInstance().FBLogin();
			updateUserProgressData();
			updateFriendProgressData();
			if (OnLoginSucessEvent != null)
			{
				OnLoginSucessEvent();
			}
		}
		
		loginCallback(success);
		// Clearing the callback here is what makes IsLoggingIn false again.
		loginCallback = null;
	}
	
	private void updateUserProgressData()
	{
		UserProgress progress = new UserProgress();
		progress.GenerateFromPlayerProgress(CYROTO.CYROTO.PlayerProgressStore.GetPlayerProgress());
		UserProgressHandler.GetInstance().Controller.SetUserDataModel(progress);
	}
	
	private void updateFriendProgressData()
	{
		FriendProgressHandler.GetInstance().Initialize();
	}
	
	public static LoginHelper GetInstance()
	{
		if (instance == null)
		{
			instance = new GameObject("LoginHelper").AddComponent<LoginHelper>();
		}
		return instance;
	}
}
