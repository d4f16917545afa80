/*
 * Keeps one GameScore record per leaderboard index for this device and remembers its object ID in
 * PlayerPrefs under Leaderboard plus the index. When no ID is stored, create saves a new record
 * and puts the assigned ID in objID, and saveObjID must then be called to persist it. Once an ID
 * is stored, create updates that record directly by ID. query is a coroutine that finds the first
 * record matching uid and index within the timeout and leaves it for getQueryResult.
 */
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class ParseGameScore : ParseBase
{
    private static ParseGameScore Instance = null;

    public static ParseGameScore getInstance()
    {
        if (Instance == null) { Instance = new ParseGameScore(); }
        return Instance;
    }

    /// <summary>
    /// Writes only when an ID was received and none is stored yet, so an existing mapping is never
    /// overwritten; for index 2 the key is Leaderboard2.
    /// </summary>
    public void saveObjID(int leaderboardIndex)
    {
        if (objID != null && !PlayerPrefs.HasKey("Leaderboard" + leaderboardIndex))
        {
            if (Debug.isDebugBuild) { Debug.LogWarning("儲存排行榜Key:" + objID); }
            PlayerPrefs.SetString("Leaderboard" + leaderboardIndex, objID);
            PlayerPrefs.Save();
        }
    }

    //Create
    public IEnumerator create(String uid, int leaderboardIndex, int score, int[] weapon)
    {
        if (PlayerPrefs.HasKey("Leaderboard" + leaderboardIndex))
        {
            updateScore(uid, leaderboardIndex, score, weapon);
            // Sets the shared flag so waitParseExec returns at once on the update path, whose save
            // is not awaited.
            isDone = true;
        }
        else
        {
            isDone = false;
            var scoreInfo = new ParseObject("GameScore");
            scoreInfo["uid"] = uid;
            scoreInfo["leaderboard"] = leaderboardIndex;
            scoreInfo["score"] = score;
            scoreInfo["gun"] = weapon[0];
            scoreInfo["knife"] = weapon[1];
            scoreInfo["armor"] = weapon[2];
            scoreInfo.SaveAsync().ContinueWith(t3 =>
            {
                objID = scoreInfo.ObjectId;
                isDone = true;
            });
            // Yields only one 0.1 s step, so the save may still be running when this coroutine
            // ends; callers can wait with waitParseExec, which watches the isDone set in the
            // continuation.
            yield return new WaitForSeconds(0.1f);
        }
    }

    //Query
    public IEnumerator query(String uid, int leaderboardIndex, bool isAscending)
    {
        bool isDone = false;
        var query = ParseObject.GetQuery("GameScore");
        // The sort order decides which record comes first and is the one kept.
        if (isAscending) query = query.OrderBy("score"); else query = query.OrderByDescending("score");
        query = query.WhereEqualTo("uid", uid);
        query = query.WhereEqualTo("leaderboard", leaderboardIndex);
        Task findTask = query.FindAsync().ContinueWith(t =>
          {
              IEnumerable<ParseObject> results = t.Result;
              foreach (ParseObject o in results)
              {
                  parseObject = o;
                  break;
              }
              isDone = true;
          });
        float timePass = 0.0f;
        // Gives up after parseTimeout seconds, 30 by default or about 300 steps of 0.1 s; the
        // continuation may still set parseObject later.
        while (!isDone && timePass < parseTimeout)
        {
            yield return new WaitForSeconds(0.1f);
            timePass += 0.1f;
        }
        if (findTask.IsFaulted && Debug.isDebugBuild) { Debug.LogError("query Failed: " + findTask.Exception.GetBaseException().Message); }
    }

    public ParseObject getQueryResult()
    {
        ParseObject obj = parseObject;
        parseObject = null;
        return obj;
    }

    //Update
    public void updateScore(ParseObject obj, int score, int[] weapon)
    {
        // Saves obj unchanged, then applies the new score and equipment in the continuation and
        // saves a second time.
        obj.SaveAsync().ContinueWith(t2 =>
        {
            obj["score"] = score;
            obj["gun"] = weapon[0];
            obj["knife"] = weapon[1];
            obj["armor"] = weapon[2];
            obj.SaveAsync();
        });
    }

    //無法變更ID，直接更新
    public void updateScore(string uid, int leaderboardIndex, int score, int[] weapon)
    {
        // Builds a reference from the stored ID alone and saves only the listed fields without
        // fetching the record first; without a stored ID it only logs.
        if (PlayerPrefs.HasKey("Leaderboard" + leaderboardIndex))
        {
            objID = PlayerPrefs.GetString("Leaderboard" + leaderboardIndex);
            if (Debug.isDebugBuild) { Debug.LogWarning("更新排行榜:" + objID); }
            ParseObject scoreInfo = ParseObject.CreateWithoutData("GameScore", objID);
            scoreInfo["score"] = score;
            scoreInfo["gun"] = weapon[0];
            scoreInfo["knife"] = weapon[1];
            scoreInfo["armor"] = weapon[2];
            scoreInfo.SaveAsync();
        }
        else
        {
            if (Debug.isDebugBuild) { Debug.LogWarning("找不到排行榜ID"); }
        }
    }
}
