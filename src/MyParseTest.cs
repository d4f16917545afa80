/*
 * A Unity test component driven by keys set in the inspector. On start it may create a type 0
 * reward worth 200 and a type 1 reward worth 10000. Given a check key, it waits on the reward
 * query coroutine, reads the single result and marks it received if it was not yet claimed.
 * queryGameScore, updateBigObject and queryBigObject are standalone samples of querying scores and
 * of writing and reading a record with many field types; nothing in this class calls them.
 */
using Parse;
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class MyParseTest : MonoBehaviour
{
    #region Parse

    /// <summary>
    /// Each non-empty key triggers one step in Start; an empty key skips that step.
    /// </summary>
    public String Coinkey = String.Empty;
    public String Cashkey = String.Empty;
    public String checkKey = String.Empty;

    /// <summary>
    /// Runs from the component's context menu in the editor and wipes every saved preference,
    /// including the uid and Leaderboard keys that the score and user helpers rely on.
    /// </summary>
    [ContextMenu("ClearPlayerPrefs")]
    private void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Written as a coroutine so it can yield until the reward query finishes.
    /// </summary>
    IEnumerator Start()
    {
        if (Coinkey != String.Empty)
        {
            // Creation is not awaited, so a check key in the same run may not see this record yet.
            ParseGameReward.getInstance().create(Coinkey, "鑽石獎勵", 0, 200);
        }

        if (Cashkey != String.Empty)
        {
            ParseGameReward.getInstance().create(Cashkey, "遊戲幣獎勵", 1, 10000);
        }

        if (checkKey != String.Empty)
        {
            Debug.LogWarning("檢查序號");
            // Must finish before getQueryResult, which hands back and clears the shared result;
            // null means no record matched.
            yield return StartCoroutine(ParseGameReward.getInstance().query(checkKey));
            ParseObject reward = ParseGameReward.getInstance().getQueryResult();
            if (reward != null)
            {
                bool received = reward.Get<bool>("received");
                if (!received)
                {
                    if (Debug.isDebugBuild)
                    {
                        string rewardInfo = reward.Get<string>("info");
                        int rewardType = reward.Get<int>("type");
                        int rewardValue = reward.Get<int>("value");
                        Debug.Log(rewardInfo);
                        Debug.Log("Type: " + rewardType);
                        Debug.Log("Value: " + rewardValue);
                    }
                    // Sets received to true in the background; Start does not wait for the save.
                    ParseGameReward.getInstance().updateReceived(reward);
                }
                else if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("此序號獎勵已領取!!!");
                }
            }
            else if (Debug.isDebugBuild)
            {
                Debug.LogError("查無此序號!!!");
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Logs up to ten scores in ascending order; the results are read inside a task continuation
    /// rather than in a coroutine.
    /// </summary>
    void queryGameScore()
    {

        var query = ParseObject.GetQuery("GameScore")
          .OrderBy("score")
          .Limit(10);
        query.FindAsync().ContinueWith(t =>
        {
            IEnumerable<ParseObject> results = t.Result;
            foreach (ParseObject o in results)
            {
                int score = o.Get<int>("score");
                string playerName = o.Get<string>("playerName");
                Debug.Log("Score: " + score);
                Debug.Log("playerName: " + playerName);
            }
        });
    }

    /// <summary>
    /// Writes one record with number, string, date, byte, list and dictionary fields;
    /// queryBigObject reads it back by matching myNumber 42.
    /// </summary>
    void updateBigObject()
    {
        int myNumber = 42;
        string myString = "the number is " + myNumber;
        DateTime myDate = DateTime.Now;
        byte[] myData = System.Text.Encoding.UTF8.GetBytes("foo");
        IList<object> myList = new List<object>() { myString, myNumber };
        IDictionary<string, object> myDictionary = new Dictionary<string, object>() {
              { "number", myNumber },
              { "string", myString }
            };
        var obj = new ParseObject("BigObject");
        obj["myNumber"] = myNumber;
        obj["myString"] = myString;
        obj["myDate"] = myDate;
        obj["myData"] = myData;
        obj["myList"] = myList;
        obj["myDictionary"] = myDictionary;
        obj.SaveAsync();
    }

    void queryBigObject()
    {
        var query = ParseObject.GetQuery("BigObject")
          .WhereEqualTo("myNumber", 42);
        query.FindAsync().ContinueWith(t =>
        {
            IEnumerable<ParseObject> results = t.Result;
            foreach (ParseObject o in results)
            {
                int myNumber = o.Get<int>("myNumber");
                string myString = o.Get<string>("myString");
                DateTime myDate = o.Get<DateTime>("myDate");
                byte[] myData = o.Get<byte[]>("myData");
                IList<object> myList = o.Get<List<object>>("myList");
                IDictionary<string, object> myDictionary = o.Get<Dictionary<string, object>>("myDictionary");
                Debug.Log("Number: " + myNumber);
                Debug.Log("String: " + myString);
                Debug.Log("Date: " + myDate);
                // Turns the stored bytes back into text, so the "foo" written above is logged as
                // Data: foo.
                string sData = System.Text.Encoding.UTF8.GetString(myData, 0, myData.Length);
                Debug.Log("Data: " + sData);
                foreach (System.Object item in myList)
                {
                    Debug.Log("Item: " + item.ToString());
                }
                foreach (string key in myDictionary.Keys)
                {
                    Debug.Log("Key: " + key + " Value: " + myDictionary[key].ToString());
                }
            }
        });
    }

    #endregion
}
