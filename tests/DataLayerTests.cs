using Parse;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class DataLayerTests
{
    // The MonoBehaviour of the test's scene that runs the coroutines.
    private readonly MonoBehaviour scene = new GameObject().AddComponent<MonoBehaviour>();

    /// <summary>
    /// The stub's StartCoroutine returns only after the query coroutine ends, so the singleton's
    /// result read next belongs to this uid.
    /// </summary>
    private ParseObject QueryUser(string uid)
    {
        scene.StartCoroutine(ParseUserInfo.getInstance().query(uid));
        return ParseUserInfo.getInstance().getQueryResult();
    }

    [Fact]
    public void PlayerProfileIsStoredOnceALaunchAndUpdated()
    {
        PlayerPrefs.DeleteAll();
        scene.StartCoroutine(ParseUserInfo.getInstance().create("player-1", "Ann", "http://avatar/1"));
        // A second create in the same launch is expected to change nothing: the asserts below
        // still find Ann.
        scene.StartCoroutine(ParseUserInfo.getInstance().create("player-1", "Later", null));

        ParseObject user = QueryUser("player-1");
        Assert.Equal(user.ObjectId, PlayerPrefs.GetString("uid"));
        Assert.Equal(("Ann", "http://avatar/1", "Android", "GooglePlay", SystemInfo.deviceModel, SystemInfo.operatingSystem),
            (user.Get<string>("name"), user.Get<string>("avatarUrl"), user.Get<string>("platform"), user.Get<string>("store"), user.Get<string>("device"), user.Get<string>("os")));

        // The save lands in a continuation, so the new avatarUrl is polled for rather than read at
        // once.
        ParseUserInfo.getInstance().updateInfo(user, null, null, "http://avatar/2");
        SceneTests.Eventually(() => QueryUser("player-1").Get<string>("avatarUrl") == "http://avatar/2");

        // The next launch finds the id kept in PlayerPrefs and updates that row.
        typeof(ParseUserInfo).GetField("init", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        // A null avatar is expected to keep the stored avatar/2 while the name becomes Annie, on
        // the same ObjectId.
        scene.StartCoroutine(ParseUserInfo.getInstance().create("player-1", "Annie", null));
        user = QueryUser("player-1");
        Assert.Equal((PlayerPrefs.GetString("uid"), "Annie", "http://avatar/2"), (user.ObjectId, user.Get<string>("name"), user.Get<string>("avatarUrl")));
    }

    [Fact]
    public void LeaderboardScoreIsStoredFoundAndUpdated()
    {
        ParseGameScore gameScore = ParseGameScore.getInstance();
        for (int score = 100; score <= 200; score += 100)
        {
            // Items trace as { 1, 2, 1 } for score 100 and { 1, 2, 2 } for 200; the expected armor
            // 2 and score 200 under the id kept in Leaderboard5 show that the second pass updated
            // the first pass's row.
            scene.StartCoroutine(gameScore.create("player-3", 5, score, new[] { 1, 2, score / 100 }));
            scene.StartCoroutine(gameScore.waitParseExec(5));
            gameScore.saveObjID(5);
        }

        scene.StartCoroutine(gameScore.query("player-3", 5, false));
        ParseObject row = gameScore.getQueryResult();
        Assert.Equal(PlayerPrefs.GetString("Leaderboard5"), row.ObjectId);
        Assert.Equal((5, 200, 1, 2, 2), (row.Get<int>("leaderboard"), row.Get<int>("score"), row.Get<int>("gun"), row.Get<int>("knife"), row.Get<int>("armor")));
    }

    [Fact]
    public void WeeklyMvpBoardIsReadWithItsPlayers()
    {
        ParseObject android = new ParseObject("UserInfo");
        android["uid"] = "mvp-1";
        android["name"] = "Cat";
        android["avatarUrl"] = "http://avatar/4";
        android["platform"] = "Android";
        ParseObject ios = new ParseObject("UserInfo");
        ios["uid"] = "mvp-2";
        ios["avatarUrl"] = "iOS_avatarUrl";
        ios["platform"] = "iOS";
        android.SaveAsync().Wait();
        ios.SaveAsync().Wait();
        // Week 1 gets one row and week 2 gets three, stored out of mode-then-rank order; rank 1
        // rows score 10 and 100, rank 2 rows 20 and 200.
        foreach (var (week, gameMode, rank, parent) in new[] { (1, 0, 1, android), (2, 1, 1, android), (2, 0, 2, android), (2, 0, 1, ios) })
        {
            ParseObject mvp = new ParseObject("WeeklyMVP");
            mvp["year"] = 2014;
            mvp["week"] = week;
            mvp["gameMode"] = gameMode;
            mvp["rank"] = rank;
            mvp["mvpScore"] = 10 * rank;
            mvp["totalScore"] = 100 * rank;
            mvp["parent"] = parent;
            mvp.SaveAsync().Wait();
        }

        scene.StartCoroutine(ParseWeeklyMVP.getInstance().query(2014));

        var week2 = (List<ParseMVPUserInfo>)ParseWeeklyMVP.getHashTable()[2];
        Assert.Single((List<ParseMVPUserInfo>)ParseWeeklyMVP.getHashTable()[1]);
        Assert.Equal(new[] { (0, 1, "mvp-2"), (0, 2, "mvp-1"), (1, 1, "mvp-1") }, week2.ConvertAll(i => (i.gameMode, i.rank, i.playerId)));
        ParseMVPUserInfo first = week2[0], second = week2[1];
        // The iOS player has no name, and its iOS_avatarUrl marker is expected to come back as a
        // null avatar; platform reads 1 for iOS and 0 for Android.
        Assert.Equal((2014, 2, 10, 100, null, null, 1), (first.year, first.week, first.mvpScore, first.totalScore, first.name, first.avatarUrl, first.platform));
        Assert.Equal(("Cat", "http://avatar/4", 0), (second.name, second.avatarUrl, second.platform));

        // Another year's query leaves none of 2014's weeks on the board.
        scene.StartCoroutine(ParseWeeklyMVP.getInstance().query(2015));
        Assert.Empty(ParseWeeklyMVP.getHashTable());
    }

    [Fact]
    public void TotalKillsAreFetchedAndFormatted()
    {
        ParseObject totalKill = ParseObject.CreateWithoutData("TotalKill", "tOTALkILLS");
        totalKill["totalkill"] = 1234567;
        totalKill.SaveAsync().Wait();
        // The fetch reports through getTotalKillEvent rather than a coroutine, so the test waits
        // up to 5 s for the handler to set the event; the finally removes the handler so later
        // tests don't fire it.
        ManualResetEventSlim fetched = new ManualResetEventSlim();
        System.Action onFetched = fetched.Set;
        ParseBase.getTotalKillEvent += onFetched;
        try
        {
            ParseTotalKill.getInstance().query();
            Assert.True(fetched.Wait(5000));
        }
        finally
        {
            ParseBase.getTotalKillEvent -= onFetched;
        }
        // Traced: 1234567 prints as 1,234,567, and the fake count with 3 adds 3, giving 1,234,570.
        Assert.Equal(("1,234,567", "1,234,570"), (ParseTotalKill.getInstance().getTotalKill(), ParseTotalKill.getInstance().getFakeTotalKill(3)));
    }
}
