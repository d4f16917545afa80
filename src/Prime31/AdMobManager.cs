/*
 * AbstractManager subclass whose Awake destroys its GameObject as soon as it loads.
 */
using UnityEngine;


namespace Prime31
{
	public class AdMobManager : AbstractManager
	{
		void Awake()
		{
			Destroy( gameObject );
		}
	}
}
