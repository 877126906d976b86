/*
 * Tests Facebook feed posts. When signed in, each post helper is expected to produce one recorded
 * post whose text contains the action, the object type and the stories URL, and which ends with
 * the story path and its query. A friend-passing post also sends a share event to Swrve. When
 * signed out, nothing is posted and no share event is recorded.
 */
using System;
using Xunit;

public class FeedTests
{
	[Fact]
	public void EachPostReachesTheBackendWithItsStory()
	{
		TestGame.Start();
		// Posting needs a signed-in player; the second test checks the signed-out case.
		TestGame.Login();

		FacebookFeedHelper.PostUnlockWorld(2);
		FacebookFeedHelper.PostUnlockBooster(BoosterTypeDef.Random_Color_Tilebombs);
		FacebookFeedHelper.PostPassPlayer("Ann", "42", 7);
		FacebookFeedHelper.PostCompleteLevel(12, 3);
		FacebookFeedHelper.PostCompleteBossLevel(5);
		FacebookFeedHelper.PostShareHeart();
		FacebookFeedHelper.PostJoinParty();
		FacebookFeedHelper.PostCreateBomb(FacebookFeedHelper.BombName.vertical);

		// The player name comes from the machine's user name and is URI-escaped, because it goes
		// into each query string.
		string player = "playerName=" + Uri.EscapeDataString(Environment.UserName);
		// Each entry holds three space-separated fields: action, object type, and the story path
		// with its query, which contains no spaces.
		string[] expected =
		{
			":unlock world " + "world_unlocked?" + player + "&worldNo=2",
			":unlock booster " + "booster_unlocked?" + player + "&booster=Random_Color_Tilebombs",
			":outpace profile " + "passed_friend?" + player + "&friendName=Ann&friendFbId=42&levelNo=7",
			":complete level " + "level_completed?" + player + "&levelNo=12&starGained=3",
			":complete boss_level " + "boss_level_completed?" + player + "&levelNo=5",
			":share heart " + "heart_shared?" + player,
			":join party " + "joined_party?" + player,
			":create bomb " + "bomb_created?" + player + "&bomb=vertical",
		};
		var posts = CYROTO.CYROTO.SocialHelper.Posts;
		Assert.Equal(expected.Length, posts.Count);
		for (int i = 0; i < expected.Length; i++)
		{
			string[] parts = expected[i].Split(' ');
			// The first two fields, followed by the stories base URL, must appear in the post in
			// the same order as the calls above.
			Assert.Contains(parts[0] + " " + parts[1] + " http://localhost/open_graph/stories/", posts[i]);
			Assert.EndsWith("/" + parts[2], posts[i]);
		}
		// Only the outpace post is checked for a matching share event, identified by the
		// ":outpace}" ending.
		Assert.Contains(TestGame.SwrveCalls, c => c.StartsWith("event pl.social.facebook.share") && c.EndsWith(":outpace}"));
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
