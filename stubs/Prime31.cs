// Stand-in for the Prime31 plugin library (ad and analytics plugins), which is not on this machine:
// not the plugins, only the types and members the game's scripts use.
using System;
using UnityEngine;

namespace Prime31
{
    public class AbstractManager : MonoBehaviour
    {
    }

    public class MonoBehaviourGUI : MonoBehaviour
    {
    }

    public static class ActionExtensions
    {
        // Calls the handler where it has one.
        public static void fire(this Action handler)
        {
            if (handler != null) { handler(); }
        }
    }
}
