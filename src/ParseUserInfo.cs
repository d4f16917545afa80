/*
 * Keeps one UserInfo record per device and remembers its object ID in PlayerPrefs under uid.
 * create runs once per process: with a stored ID it patches the record in place; otherwise it
 * saves a new record, waits for the save and persists the assigned ID. query finds the first
 * record matching a uid within the timeout and leaves it for getQueryResult. The updateInfo
 * overloads patch fields of an existing record.
 */
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class ParseUserInfo : ParseBase
{
    private static ParseUserInfo Instance = null;
    /// <summary>
    /// Static, so after the first create finishes, later calls in the same process return at once.
    /// </summary>
    private static bool init = false;

    public static ParseUserInfo getInstance()
    {
        if (Instance == null) { Instance = new ParseUserInfo(); }
        return Instance;
    }

    public void saveObjID()
    {
        if (objID != null && !PlayerPrefs.HasKey("uid"))
        {
            if (Debug.isDebugBuild) { Debug.LogWarning("儲存用戶Key:" + objID); }
            PlayerPrefs.SetString("uid", objID);
            PlayerPrefs.Save();
        }
    }

    //Create
    public IEnumerator create(String uid, String name, String avatarUrl)
    {
        if (init) { yield break; }
        if (PlayerPrefs.HasKey("uid"))
        {
            // Loads the saved ID into objID, which the three-argument updateInfo needs before it
            // can patch.
            objID = PlayerPrefs.GetString("uid");
            if (Debug.isDebugBuild) { Debug.LogWarning("用戶已存在:" + objID); }
            updateInfo(uid, name, avatarUrl);//Update user info
            isDone = true;
        }
        else
        {
            isDone = false;
            var userInfo = new ParseObject("UserInfo");
            userInfo["uid"] = uid;
            userInfo["name"] = name;
            userInfo["avatarUrl"] = avatarUrl;
            // Platform and store are fixed strings, while device and os come from the running
            // system.
            userInfo["platform"] = "Android";
            userInfo["store"] = "GooglePlay";
            userInfo["device"] = SystemInfo.deviceModel;
            userInfo["os"] = SystemInfo.operatingSystem;
            Task saveTask = userInfo.SaveAsync().ContinueWith(t3 =>
            {
                objID = userInfo.ObjectId;
                isDone = true;
            });
            // Waits with no timeout; saveObjID stores the ID only when it is non-null and no uid
            // key exists yet.
            while (!saveTask.IsCompleted) { yield return new WaitForSeconds(0.1f); }
            saveObjID();
        }
        // Set on both branches, so the new-record path also runs at most once per process.
        init = true;
    }

    //Query
    public IEnumerator query(String uid)
    {
        bool isDone = false;
        var query = ParseObject.GetQuery("UserInfo")
          .WhereEqualTo("uid", uid);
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
        // Same 30 s timeout as the score query; a late result can still land in parseObject.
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
    public void update(ParseObject obj)
    {
        obj.SaveAsync().ContinueWith(t2 =>
        {
            obj["received"] = true;
            obj.SaveAsync();
        });
    }

    /// <summary>
    /// Null arguments leave those fields unchanged, while device and os are always refreshed; the
    /// object is saved once before the patch and again after it.
    /// </summary>
    public void updateInfo(ParseObject obj, String uid, String name, String avatarUrl)
    {
        obj.SaveAsync().ContinueWith(t2 =>
        {
            if (uid != null) obj["uid"] = uid;
            if (name != null) obj["name"] = name;
            if (avatarUrl != null) obj["avatarUrl"] = avatarUrl;
            obj["device"] = SystemInfo.deviceModel;
            obj["os"] = SystemInfo.operatingSystem;
            obj.SaveAsync();
        });
    }

    //無法變更ID，直接更新
    public void updateInfo(String uid, String name, String avatarUrl)
    {
        // Patches by objID without fetching the record, so objID must already hold the stored ID.
        ParseObject userInfo = ParseObject.CreateWithoutData("UserInfo", objID);
        if (uid != null) userInfo["uid"] = uid;
        if (name != null) userInfo["name"] = name;
        if (avatarUrl != null) userInfo["avatarUrl"] = avatarUrl;
        userInfo["device"] = SystemInfo.deviceModel;
        userInfo["os"] = SystemInfo.operatingSystem;
        userInfo.SaveAsync();
    }
}
