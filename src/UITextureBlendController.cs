/*
 * Animates the attached UITextureBlend offsets along a curve: Begin starts timing, OnGUI moves
 * xOffset from threshhold toward -threshhold with yOffset mirrored, and Reset restores the start
 * offsets one frame later.
 */
using UnityEngine;
using System.Collections;
 
[RequireComponent(typeof(UITextureBlend))]
public class UITextureBlendController : MonoBehaviour
{
	public AnimationCurve curve;
	public float threshhold = .5f;
	public bool beginAnimation = true;
	private UITextureBlend uiTextureBlend;
	private float beginTime;
	
	private void Start()
	{
		uiTextureBlend = (UITextureBlend) GetComponent(typeof(UITextureBlend));
				
		Reset();
	}
	
	public void Reset()
	{
		StartCoroutine( ResetCo() );
	}
	
	private IEnumerator ResetCo()
	{
		yield return null;
		uiTextureBlend.xOffset = threshhold;
		uiTextureBlend.yOffset = threshhold*-1f;
		beginAnimation = false;
	}
		
	public void Begin()
	{
		// Cancels a pending ResetCo so it cannot switch the animation off after Begin.
		StopAllCoroutines();
		uiTextureBlend.xOffset = threshhold;
		uiTextureBlend.yOffset = threshhold*-1f;
		beginTime = Time.time;
		beginAnimation = true;
	}
	
	private void OnGUI()
	{		
		if(beginAnimation)
		{
			float interval = Time.time - beginTime;
			// With threshhold .5, curve 0 gives offsets (.5, -.5) and curve 1 gives (-.5, .5),
			// which triggers Reset on the next call.
			float factor = curve.Evaluate(interval) * 2f * threshhold;
			
			if(uiTextureBlend.xOffset <= -1*threshhold)
			{
				Reset();
				return;
			}
			
			uiTextureBlend.xOffset = -1f*(factor - threshhold);
			uiTextureBlend.yOffset = (factor - threshhold);
		}
	}
}
