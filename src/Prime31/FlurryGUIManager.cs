/*
 * Empty MonoBehaviourGUI subclass that defines nothing beyond its base type.
 */
using UnityEngine;


namespace Prime31
{
	public class FlurryGUIManager : MonoBehaviourGUI
	{
	}
}
