/*
 * Loads up to 1000 weekly MVP entries for a year, each with its parent user record included. It
 * groups them into a static table keyed by week number, where each value is a list of
 * ParseMVPUserInfo in server order. Callers run query as a coroutine and then read the table
 * through getHashTable.
 */
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class ParseWeeklyMVP : ParseBase
{
    private static ParseWeeklyMVP Instance = null;

    private static Hashtable ht = new Hashtable();

    public static ParseWeeklyMVP getInstance()
    {
        if (Instance == null) { Instance = new ParseWeeklyMVP(); }
        return Instance;
    }

    //Query
    public IEnumerator query(int year)
    {
        if (Debug.isDebugBuild) { Debug.LogWarning("WeeklyMVP Start"); }
        bool isDone = false;
        // Cleared before the fetch, so readers see an empty table until the continuation fills it.
        ht.Clear();
        // Newest week first, then game mode and rank, so each week's list is already ordered by
        // mode and then rank.
        var query = ParseObject.GetQuery("WeeklyMVP")
          .WhereEqualTo("year", year)
          .OrderByDescending("week")
          .ThenBy("gameMode")
          .ThenBy("rank")
          .Limit(1000);
        // Needed so setInfo can read the parent's uid, name, avatar and platform.
        query = query.Include("parent");//include Parent data from UserInfo
        Task findTask = query.FindAsync().ContinueWith(t =>
        {
            IEnumerable<ParseObject> results = t.Result;
            foreach (ParseObject o in results)
            {
                int _week = o.Get<int>("week");
                // Rows arrive grouped by week; for example, three rows for week 12 give ht[12] a
                // list of three entries.
                if (!ht.Contains(_week))
                {
                    ht.Add(_week, new List<ParseMVPUserInfo>());
                }
                ParseMVPUserInfo info = new ParseMVPUserInfo();
                info.setInfo(o);
                ((List<ParseMVPUserInfo>)ht[_week]).Add(info);
            }
            isDone = true;
        });
        while (!findTask.IsCompleted) { yield return new WaitForSeconds(0.1f); }
        if (findTask.IsFaulted && Debug.isDebugBuild) { Debug.LogError("WeeklyMVP Failed: " + findTask.Exception.GetBaseException().Message); }
    }

    public ParseObject getQueryResult()
    {
        ParseObject obj = parseObject;
        parseObject = null;
        return obj;
    }

    /// <summary>
    /// Returns the live table rather than a copy, so it changes on the next query.
    /// </summary>
    public static Hashtable getHashTable()
    {
        return ht;
    }
}
