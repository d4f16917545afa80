using Parse;
using Prime31;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The Parse stand-in and PlayerPrefs are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    // Plays the scene as the example does and gives what it logged.
    private static string Play(string coinkey, string cashkey, string checkKey)
    {
        MyParseTest parseTest = new GameObject().AddComponent<MyParseTest>();
        parseTest.Coinkey = coinkey;
        parseTest.Cashkey = cashkey;
        parseTest.checkKey = checkKey;
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Start is private and returns the coroutine, so it is invoked by reflection and run
            // to its end by the stub's StartCoroutine.
            MethodInfo start = typeof(MyParseTest).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic);
            parseTest.StartCoroutine((IEnumerator)start.Invoke(parseTest, null));
        }
        finally
        {
            // Restoring the console in finally keeps a failing scene from sending later output
            // into this writer.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    internal static ParseObject Find(string className, string key, object value)
    {
        // SingleOrDefault gives null when nothing matches and throws when a serial was stored
        // twice.
        return ParseObject.GetQuery(className).WhereEqualTo(key, value).FindAsync().Result.SingleOrDefault();
    }

    // The scripts save in continuations: waits for what they store.
    internal static void Eventually(Func<bool> stored)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Polls every 10 ms for up to 5 s, then asserts once more, so a late save still passes.
        while (!stored() && clock.Elapsed < TimeSpan.FromSeconds(5)) { Thread.Sleep(10); }
        Assert.True(stored());
    }

    [Fact]
    public void SerialRewardsAreMadeAndRedeemed()
    {
        string output = Play("COIN-1", "CASH-1", "COIN-1");

        // Line endings are normalised so the multi-line log matches on any platform.
        Assert.Contains("鑽石獎勵\nType: 0\nValue: 200", output.Replace("\r", ""));
        ParseObject cash = Find("GameReward", "serialNO", "CASH-1");
        Assert.Equal(("遊戲幣獎勵", 1, 10000, false), (cash.Get<string>("info"), cash.Get<int>("type"), cash.Get<int>("value"), cash.Get<bool>("received")));
        Eventually(() => Find("GameReward", "serialNO", "COIN-1").Get<bool>("received"));
    }

    [Fact]
    public void ClaimedAndUnknownSerialsAreRefused()
    {
        Play("COIN-2", "", "COIN-2");
        Eventually(() => Find("GameReward", "serialNO", "COIN-2").Get<bool>("received"));

        // With no new serials, this play only checks COIN-2, already redeemed above, and must
        // print no reward value.
        string claimed = Play("", "", "COIN-2");
        Assert.Contains("此序號獎勵已領取!!!", claimed);
        Assert.DoesNotContain("Value:", claimed);
        Assert.Contains("Error: 查無此序號!!!", Play("", "", "NO-SUCH-SERIAL"));
    }

    [Fact]
    public void AdsAreOffAtLoad()
    {
        MyAdMobManager myAdMob = new GameObject().AddComponent<MyAdMobManager>();
        AdMobManager adMob = new GameObject().AddComponent<AdMobManager>();
        AdMobEventListener adMobListener = new GameObject().AddComponent<AdMobEventListener>();
        FlurryEventListener flurryListener = new GameObject().AddComponent<FlurryEventListener>();

        // The stub's == treats a destroyed object as null, so these ad components, and the first
        // one's GameObject, are expected to be destroyed by the time AddComponent returns.
        Assert.True(myAdMob == null && myAdMob.gameObject == null);
        Assert.True(adMob == null && adMobListener == null);
        Assert.True(flurryListener != null);
        Assert.False(MyAdMobManager.isShowAD);
    }

    [Fact]
    public void ClearPlayerPrefsDeletesEveryPref()
    {
        PlayerPrefs.SetString("uid", "someone");
        PlayerPrefs.SetString("Leaderboard3", "some row");
        MyParseTest parseTest = new GameObject().AddComponent<MyParseTest>();

        typeof(MyParseTest).GetMethod("ClearPlayerPrefs", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(parseTest, null);

        Assert.False(PlayerPrefs.HasKey("uid") || PlayerPrefs.HasKey("Leaderboard3"));
    }
}
