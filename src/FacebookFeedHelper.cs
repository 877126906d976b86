/*
 * Posts the player's achievements as social feed stories. Each public Post method first checks
 * shouldPostActivity, which needs a logged-in session and a non-empty social name. It then builds
 * a one-entry dictionary from its private get...Param partner and hands it to
 * CYROTO.SocialHelper.PostActivityFeed with an action name. Finally it reports the same action
 * name as a share event. The dictionary key names the story object, and its value is a story URL
 * under baseUrl whose query string carries the player name and the event details.
 */
using UnityEngine;
using System.Collections.Generic;
using CYROTO;

public class FacebookFeedHelper
{
    
    /// <summary>
    /// Members are lowercase because PostCreateBomb puts ToString() of the value into the URL, so
    /// cross yields bomb=cross; renaming a member changes the URL that is sent.
    /// </summary>
    public enum BombName
    {
        cross,
        horizontal,
        super,
        surround,
        vertical
    }

    /// <summary>
    /// Root of every story URL; it is rebuilt from HostName on each read, so a changed host applies
    /// from the next post.
    /// </summary>
    private static string baseUrl
    {
        get
        {
            return CYROTO.CYROTO.HostName + "/open_graph/stories/junglecubes/";
        }
    }

    /// <summary>
    /// Escaped, as friendName is, so the name stays one value in the story URL's query string.
    /// </summary>
    private static string playerName
    {
        get
        {
            return System.Uri.EscapeDataString(CYROTO.CYROTO.SocialName);
        }
    }

    /// <summary>
    /// Checked at the top of every Post method; when false, the method returns before posting or
    /// logging any analytics.
    /// </summary>
    private static bool shouldPostActivity
    {
        get
        {
            return CYROTO.CYROTO.IsLoggedIn && playerName != string.Empty;
        }
    }

    /// <summary>
    /// Shares the junglecubes:unlock action with PostUnlockBooster; the two are told apart by the
    /// world or booster key in the parameters.
    /// </summary>
    public static void PostUnlockWorld(int worldNo)
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getUnlockWorldParam(worldNo);
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:unlock", linkParam, null);

        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:unlock");
    }

    private static Dictionary<string, string> getUnlockWorldParam(int worldNo)
    {
        return new Dictionary<string, string>()
        {
            {"world", baseUrl + "world_unlocked?playerName="+playerName+"&worldNo="+worldNo}
        };
    }

    public static void PostUnlockBooster(BoosterTypeDef boosterName)
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getUnlockBoosterParam(boosterName.ToString());
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:unlock", linkParam, null);
        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:unlock");
    }

    private static Dictionary<string, string> getUnlockBoosterParam(string boosterName)
    {
        return new Dictionary<string, string>()
        {
            {"booster", baseUrl + "booster_unlocked?playerName="+playerName+"&booster="+boosterName}
        };
    }

    public static void PostPassPlayer(string friendName, string friendId, int levelNo)
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getPassPlayerParam(friendName, friendId, levelNo);
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:outpace", linkParam, null);
        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:outpace");
    }

    /// <summary>
    /// Example: player name P, friend name F with id 42 and level 7 give baseUrl +
    /// passed_friend?playerName=P&amp;friendName=F&amp;friendFbId=42&amp;levelNo=7 under the
    /// profile key.
    /// </summary>
    private static Dictionary<string, string> getPassPlayerParam(string friendName, string friendId, int levelNo) {
        return new Dictionary<string, string>()
        {
            {"profile", baseUrl + "passed_friend?playerName="+playerName+"&friendName="+System.Uri.EscapeDataString(friendName)+"&friendFbId="+friendId+"&levelNo="+levelNo}
        };
    }

    /// <summary>
    /// Uses the same junglecubes:complete action as PostCompleteBossLevel; regular levels send the
    /// level key with a star count, and boss levels send the boss_level key without one.
    /// </summary>
    public static void PostCompleteLevel(int levelNo, int starGained)
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getLevelCompleteParam(levelNo, starGained);
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:complete", linkParam, null);
        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:complete");
    }

    /// <summary>
    /// Example: level 12 with 3 stars gives baseUrl +
    /// level_completed?playerName=P&amp;levelNo=12&amp;starGained=3 for player name P.
    /// </summary>
    private static Dictionary<string, string> getLevelCompleteParam(int levelNo, int starGained) {
        return new Dictionary<string, string>()
        {
            {"level", baseUrl + "level_completed?playerName="+playerName+"&levelNo="+levelNo+"&starGained="+starGained}
        };
    }

    public static void PostCompleteBossLevel(int levelNo)
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getBossLevelCompleteParam(levelNo);
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:complete", linkParam, null);
        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:complete");
    }

    private static Dictionary<string, string> getBossLevelCompleteParam(int levelNo) {
        return new Dictionary<string, string>()
        {
            {"boss_level", baseUrl + "boss_level_completed?playerName="+playerName+"&levelNo="+levelNo}
        };
    }

    public static void PostShareHeart()
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getHeartSharedParam();
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:share", linkParam, null);
        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:share");
    }

    private static Dictionary<string, string> getHeartSharedParam() {
        return new Dictionary<string, string>()
        {
            {"heart", baseUrl + "heart_shared?playerName="+playerName}
        };
    }

    public static void PostJoinParty()
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getJoinThePartyParam();
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:join", linkParam, null);
        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:join");
    }

    private static Dictionary<string, string> getJoinThePartyParam() {
        return new Dictionary<string, string>()
        {
            {"party", baseUrl + "joined_party?playerName="+playerName}
        };
    }

    /// <summary>
    /// The bomb's enum name goes into the URL unchanged, so BombName.vertical becomes
    /// bomb=vertical.
    /// </summary>
    public static void PostCreateBomb(BombName bombName)
    {
        if (!shouldPostActivity)
        {
            return;
        }
        var linkParam = getCreateBombParam(bombName.ToString());
        CYROTO.CYROTO.SocialHelper.PostActivityFeed("junglecubes:create", linkParam, null);
        StandardEventWrapper.GetInstance().FacebookShare("junglecubes:create");
    }

    private static Dictionary<string, string> getCreateBombParam(string bombName) {
        return new Dictionary<string, string>()
        {
            {"bomb", baseUrl + "bomb_created?playerName="+playerName+"&bomb="+bombName}
        };
    }


}
