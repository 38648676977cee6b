/*
 * Returns a bullet hole to its object pool `life` seconds after Begine is called, instead of
 * destroying it.
 */
using UnityEngine;
public class BulletHoleAutoDestructor: MonoBehaviour
{
	public float life;
	public GameObjectPool pool;
	
	public void Begine()
	{
		Invoke("AutoDestruct", life);
	}
	
	private void AutoDestruct()
	{
		// Unity's overloaded bool check skips the unspawn if the object has already been
		// destroyed.
		if(gameObject)
		{
			pool.Unspawn(gameObject);
		}
	}
}
