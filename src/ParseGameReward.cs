/*
 * Singleton wrapper over the GameReward class. create writes a new unclaimed record for a serial
 * number. query is a coroutine that keeps the first matching record in the inherited parseObject,
 * and getQueryResult hands it out once. updateReceived then flags the record as claimed.
 */
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class ParseGameReward : ParseBase
{
    private static ParseGameReward Instance = null;

    /// <summary>
    /// Created on first call and reused after that.
    /// </summary>
    public static ParseGameReward getInstance()
    {
        if (Instance == null) { Instance = new ParseGameReward(); }
        return Instance;
    }

    //Create
    public void create(string serialNO, string info, int type, int value)
    {
        var reward = new ParseObject("GameReward");
        reward["serialNO"] = serialNO;
        reward["info"] = info;
        reward["type"] = type;
        reward["value"] = value;
        // New rewards start unclaimed; this is the flag MyParseTest checks before granting.
        reward["received"] = false;
        reward.SaveAsync();
    }

    //Query
    public IEnumerator query(string serialNO)
    {
        if (Debug.isDebugBuild) { Debug.LogWarning("query Start"); }
        bool isDone = false;
        var query = ParseObject.GetQuery("GameReward")
          .WhereEqualTo("serialNO", serialNO);
        // Only the first result is kept; when nothing matches, parseObject is left as it was,
        // which is null after a previous getQueryResult.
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
        // Waits with no timeout until the task ends, whether it succeeded or failed.
        while (!findTask.IsCompleted) { yield return new WaitForSeconds(0.1f); }
        if (findTask.IsFaulted && Debug.isDebugBuild) { Debug.LogError("query Failed: " + findTask.Exception.GetBaseException().Message); }
        if (Debug.isDebugBuild) { Debug.LogWarning("query Done"); }
    }

    public ParseObject getQueryResult()
    {
        // Reading clears the field, so a second call returns null until the next query.
        ParseObject obj = parseObject;
        parseObject = null;
        return obj;
    }

    //Update
    public void update(ParseObject obj)
    {
        obj.SaveAsync().ContinueWith(t2 =>
        {
            obj["received"] = true;
            obj.SaveAsync();
        });
    }

    /// <summary>
    /// Saves the object first, then sets the named column to true in the continuation and saves
    /// again.
    /// </summary>
    public void updateColumn(ParseObject obj, String column)
    {
        obj.SaveAsync().ContinueWith(t2 =>
        {
            obj[column] = true;
            obj.SaveAsync();
        });
    }

    public void updateReceived(ParseObject obj)
    {
        updateColumn(obj, "received");
    }
}
