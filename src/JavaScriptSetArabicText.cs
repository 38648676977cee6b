/*
 * Sets this object's GUIText once at Start to text passed through ArabicFixer.Fix.
 */
using UnityEngine;
using UnityArabicSupport;

[System.Serializable]
public class JavaScriptSetArabicText : MonoBehaviour
{
	public string text = string.Empty;
	
	public virtual void  Start ()
	{
		gameObject.guiText.text = ArabicFixer.Fix(text);
	}
	
	public virtual void  Update ()
	{
	}
}
