/*
 * Empty MonoBehaviour, so attaching it adds no behaviour of its own.
 */
using UnityEngine;


namespace Prime31
{
	public class FlurryEventListener : MonoBehaviour
	{}
}
