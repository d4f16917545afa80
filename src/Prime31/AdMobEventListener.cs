/*
 * Listener component that destroys its own GameObject in Awake, so it never stays in the scene.
 */
using UnityEngine;


namespace Prime31
{
	public class AdMobEventListener : MonoBehaviour
	{
		void Awake()
		{
			Destroy( gameObject );
		}
	}
}
