// Does the engine's part of playing the game's scene: each argument is one play, its Inspector
// fields given as Name=value pairs separated by spaces.
using Prime31;
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

foreach (string play in args)
{
    Console.WriteLine("== Play: " + play);
    MyParseTest parseTest = new GameObject().AddComponent<MyParseTest>();
    // Empty entries are dropped, so extra spaces between pairs are skipped: "a=1  b=2" gives two
    // pairs.
    foreach (string pair in play.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        // A count of 2 splits only at the first '=', so "key=a=b" sets key to "a=b".
        string[] field = pair.Split('=', 2);
        // GetField with a name alone finds public fields by exact name, and each value is stored
        // as a string.
        typeof(MyParseTest).GetField(field[0]).SetValue(parseTest, field[1]);
    }
    // Fields are set before the other components join the scene.
    Component[] scene =
    {
        parseTest,
        new GameObject().AddComponent<MyAdMobManager>(),
        new GameObject().AddComponent<AdMobManager>(),
        new GameObject().AddComponent<AdMobEventListener>(),
        new GameObject().AddComponent<FlurryEventListener>()
    };
    foreach (Component component in scene)
    {
        Console.WriteLine(component.GetType().Name + (component != null ? ": in the scene" : ": removed"));
    }
    Console.WriteLine("MyAdMobManager.isShowAD: " + MyAdMobManager.isShowAD);
    // Start is non-public, so it needs NonPublic binding; its returned IEnumerator is then run as
    // a coroutine on the same component.
    MethodInfo start = typeof(MyParseTest).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic);
    parseTest.StartCoroutine((IEnumerator)start.Invoke(parseTest, null));
}
