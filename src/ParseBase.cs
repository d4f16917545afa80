/*
 * Shared base for the Parse helper singletons. It holds the last fetched object, a completion
 * flag, a saved object ID and a timeout, and it exposes a polling wait and a static total-kill
 * event.
 */
using Parse;
using Prime31;
using System;
using System.Collections;
using UnityEngine;

public class ParseBase
{
    protected ParseObject parseObject;
    protected bool isDone = false;
    protected string objID;
    protected bool checkParse = false;
    protected float parseTimeout = 30;//timeout 30sec

    public static event Action getTotalKillEvent;

    /// <summary>
    /// Checks isDone every 0.1 s until it is set or the timeout passes; with 30 that is about 300
    /// checks.
    /// </summary>
    public IEnumerator waitParseExec(float timeout)
    {
        float timePass = 0.0f;
        while (!isDone && timePass < timeout)
        {
            yield return new WaitForSeconds(0.1f);
            timePass += 0.1f;
        }
        yield break;
    }

    public void getTotalKillReturn()
    {
        // Called from the total-kill fetch continuation to notify subscribers.
        getTotalKillEvent.fire();
    }
}
