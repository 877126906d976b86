using System;
using Xunit;

public class FeedTests
{
	[Fact]
	public void EachPostReachesTheBackendWithItsStory()
	{
		TestGame.Start();
		TestGame.Login();

		FacebookFeedHelper.PostUnlockWorld(2);
		FacebookFeedHelper.PostUnlockBooster(BoosterTypeDef.Random_Color_Tilebombs);
		FacebookFeedHelper.PostPassPlayer("Ann", "42", 7);
		FacebookFeedHelper.PostCompleteLevel(12, 3);
		FacebookFeedHelper.PostCompleteBossLevel(5);
		FacebookFeedHelper.PostShareHeart();
		FacebookFeedHelper.PostJoinParty();
		FacebookFeedHelper.PostCreateBomb(FacebookFeedHelper.BombName.vertical);

		string story = "http://localhost/open_graph/stories/junglecubes/";
		string player = "playerName=" + Environment.UserName;
		Assert.Equal(new[]
		{
			"junglecubes:unlock world " + story + "world_unlocked?" + player + "&worldNo=2",
			"junglecubes:unlock booster " + story + "booster_unlocked?" + player + "&booster=Random_Color_Tilebombs",
			"junglecubes:outpace profile " + story + "passed_friend?" + player + "&friendName=Ann&friendFbId=42&levelNo=7",
			"junglecubes:complete level " + story + "level_completed?" + player + "&levelNo=12&starGained=3",
			"junglecubes:complete boss_level " + story + "boss_level_completed?" + player + "&levelNo=5",
			"junglecubes:share heart " + story + "heart_shared?" + player,
			"junglecubes:join party " + story + "joined_party?" + player,
			"junglecubes:create bomb " + story + "bomb_created?" + player + "&bomb=vertical",
		}, CYROTO.CYROTO.SocialHelper.Posts);
		Assert.Contains(TestGame.SwrveCalls, c => c.StartsWith("event pl.social.facebook.share") && c.Contains("story_id=junglecubes:outpace"));
	}

	[Fact]
	public void NothingIsPostedWhenSignedOut()
	{
		TestGame.Start();

		FacebookFeedHelper.PostShareHeart();

		Assert.Empty(CYROTO.CYROTO.SocialHelper.Posts);
		Assert.DoesNotContain(TestGame.SwrveCalls, c => c.Contains("facebook.share"));
	}
}
