/*
 * Shows or hides one serialized root GameObject by setting it active.
 */
using UnityEngine;

[System.Serializable]
public class BaseUIObject
{
	public GameObject rootObject;
	
	public void Show()
	{
		rootObject.SetActive(true);
	}
	
	public void Hide()
	{
		rootObject.SetActive(false);
	}
}
