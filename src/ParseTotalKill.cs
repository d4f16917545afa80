/*
 * Fetches one TotalKill record by a fixed object ID, keeps it in parseObject and raises the base
 * class total-kill event when the fetch completes. The getters then format its count, or return
 * null before any fetch has completed.
 */
using Parse;
using UnityEngine;

public class ParseTotalKill : ParseBase
{
    private static ParseTotalKill Instance = null;

    public static ParseTotalKill getInstance()
    {
        if (Instance == null) { Instance = new ParseTotalKill(); }
        return Instance;
    }

    //Query
    public void query()
    {
        bool isDone = false;
        var query = ParseObject.GetQuery("TotalKill");
        query.GetAsync("tOTALkILLS").ContinueWith(t =>
        {
            parseObject = t.Result;
            isDone = true;
            // Called after parseObject is set, so subscribers can use the getters straight away.
            getTotalKillReturn();
        });
    }

    public ParseObject getQueryResult()
    {
        ParseObject obj = parseObject;
        parseObject = null;
        return obj;
    }

    public string getTotalKill()
    {
        string kill = null;
        if (parseObject != null)
        {
            // The #,# format adds group separators, so 1234567 becomes 1,234,567 under an English
            // culture; a count of 0 gives an empty string.
            kill = parseObject.Get<int>("totalkill").ToString("#,#");
        }
        return kill;
    }

    public string getFakeTotalKill(int playerkill)
    {
        string kill = null;
        if (parseObject != null)
        {
            // Adds the player's local kills to the stored total before formatting.
            kill = (parseObject.Get<int>("totalkill") + playerkill).ToString("#,#");
        }
        return kill;
    }
}
