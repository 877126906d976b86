/*
 * Tests signing in and out, and the conversion of old save files at startup. Login is expected to
 * report success to its callback, end the logging-in state and send a login event; logout sends
 * two distinct logout events. The save tests write an old-format progress file before the game
 * starts, then check whether startup replaced it with the queued progress file. They also check
 * that the converted high scores and unlocked level match the old file.
 */
using System.IO;
using CYROTO;
using UnityEngine;
using Xunit;

public class LoginAndSaveTests
{
	[Fact]
	public void LoginThenLogoutChangeTheStateAndReportBoth()
	{
		TestGame.Start();
		bool answer = false;

		// The callback is expected to have run before Login returns, since its answer is checked
		// right after.
		LoginHelper.GetInstance().Login(success => answer = success);

		Assert.True(answer);
		Assert.True(CYROTO.CYROTO.IsLoggedIn);
		Assert.False(LoginHelper.GetInstance().IsLoggingIn());
		Assert.Contains(TestGame.SwrveCalls, c => c.StartsWith("event pl.social.facebook.login"));

		LoginHelper.GetInstance().Logout();

		Assert.False(CYROTO.CYROTO.IsLoggedIn);
		Assert.Contains("event game.facebook.logout {}", TestGame.SwrveCalls);
		Assert.Contains(TestGame.SwrveCalls, c => c.StartsWith("event pl.social.facebook.logout"));
	}

	/// <summary>
	/// Writes an old-format save in the NoId folder where level id n has a high score of 10 × n, so
	/// with 2 levels the scores are 10 and 20.
	/// </summary>
	private static void saveOldProgress(int levels)
	{
		UserProgress old = new UserProgress();
		for (int id = 1; id <= levels; id++) { old.UserLevelList.Add(new UserLevel() { LevelId = id, HighScore = 10 * id }); }
		new LocalStorage("NoId").SaveUserData(old, string.Empty);
	}

	[Fact]
	public void OldSaveIsConvertedAtStartAndRemoved()
	{
		// Passed as beforeStart so the old file exists when startup looks for it.
		TestGame.Start(() => saveOldProgress(2));

		string folder = Path.Combine(Application.persistentDataPath, "NoId");
		Assert.False(File.Exists(Path.Combine(folder, "UserProgress.xml")));
		Assert.True(File.Exists(Path.Combine(folder, "playerProgressQueue.xml")));
		// Level 2's old score of 20 carries over, and level 2 becomes the last unlocked node.
		Assert.Equal(20, UserProgressHandler.GetInstance().Controller.GetLevelHighScore(2));
		Assert.Equal(2, UserProgressHandler.GetInstance().Controller.GetLastUnlockedNodeId(false));
	}

	[Fact]
	public void OldSaveWithOneLevelIsLeftAlone()
	{
		// With only one old level, the old file is expected to remain and no new progress file to
		// be written.
		TestGame.Start(() => saveOldProgress(1));

		string folder = Path.Combine(Application.persistentDataPath, "NoId");
		Assert.True(File.Exists(Path.Combine(folder, "UserProgress.xml")));
		Assert.False(File.Exists(Path.Combine(folder, "playerProgress.xml")));
	}
}
