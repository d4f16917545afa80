/*
 * Plain holder for one weekly MVP entry, filled from a WeeklyMVP object and its included parent
 * UserInfo object.
 */
using Parse;
using System;
using UnityEngine;

public class ParseMVPUserInfo
{
    public int year;
    public int week;
    public int gameMode;
    public int rank;
    public string playerId;
    public int mvpScore;
    public int totalScore;
    public string name;
    public string avatarUrl;
    public int platform; //Android:0  iOS:1  WindowPhone:2

    public ParseMVPUserInfo() { }

    public void setInfo(ParseObject obj)
    {
        // A missing key leaves the field at the default that TryGetValue gives; the player fields
        // stay unset when there is no parent.
        obj.TryGetValue<int>("year", out year);
        obj.TryGetValue<int>("week", out week);
        obj.TryGetValue<int>("gameMode", out gameMode);
        obj.TryGetValue<int>("rank", out rank);
        obj.TryGetValue<int>("mvpScore", out mvpScore);
        obj.TryGetValue<int>("totalScore", out totalScore);
        ParseObject parentObj;
        obj.TryGetValue<ParseObject>("parent", out parentObj);
        if (parentObj != null)
        {
            parentObj.TryGetValue<string>("uid", out playerId);
            parentObj.TryGetValue<string>("name", out name);
            parentObj.TryGetValue<string>("avatarUrl", out avatarUrl);
            // Both the placeholder value and an empty string become null, so callers need only a
            // null check.
            if (avatarUrl == "iOS_avatarUrl" || avatarUrl == String.Empty) { avatarUrl = null; }
            string sPlat;
            parentObj.TryGetValue<string>("platform", out sPlat);
            // Any value other than the two known names, including a missing one, maps to 2.
            platform = (sPlat == "Android" ? 0 : (sPlat == "iOS" ? 1 : 2));
        }
    }
}
