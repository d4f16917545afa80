/*
 * Empty MonoBehaviourGUI subclass that adds nothing to its base type.
 */
using UnityEngine;


namespace Prime31
{
	public class AdMobGUIManager : MonoBehaviourGUI
	{
	}
}
