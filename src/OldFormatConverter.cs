/*
 * Converts progress saved in the old UserProgress format into PlayerProgress, writes it under both
 * the playerProgress and playerProgressQueue keys, then deletes the old file; data with one or
 * fewer level entries is left alone.
 */
using UnityEngine;
using CYROTO;

public class OldFormatConverter
{
	public OldFormatConverter()
	{
	}

	public static void checkAndConvertOldSaveData()
	{
		LocalStorage storage = new LocalStorage("NoId");
		UserProgress userProgress = storage.LoadUserData<UserProgress>(string.Empty, true);
		if (userProgress != null && userProgress.UserLevelList.Count > 1)
		{
			LocalStorage newStorage = new LocalStorage("NoId");
			PlayerProgress progress = userProgress.ConvertToPlayerProgress();
			newStorage.SaveUserData(progress,"playerProgress");
			newStorage.SaveUserData(progress,"playerProgressQueue");
			FileManager.DeleteUserFile("NoId/UserProgress.xml");
		}
	}
}
