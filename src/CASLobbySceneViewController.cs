/*
 * Runs the casino lobby screen. Start places the searching label for English or Arabic, wires both
 * match buttons to the shared click handler and hides them until a caller shows one. A single
 * button serves as both the tutorial and the quick-match entry, and only its label text changes.
 * While searching, UpdateQuickMatchButtonLabel swaps that button for the searching button and runs
 * a dot animation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CASLobbySceneViewController : HNViewController
{
	public CustomUIButton backButton;
	public CustomUIButton quickMatchButton;
	public UILabel quickMatchButtonLabel; 
	public CustomUIButton searchingButton;
	public UILabel searchingButtonLabel;
	public UISprite topBackgroundSprite;
	public UITexture backgroundTexture;
	public NGUIUtilScalableUIRoot scalableUIRoot;

	private static readonly int searchLabelXOffsetForEN = -157; 
	private static readonly int searchLabelXOffsetForAR = 50; 
 
	/// <summary>
	/// Assignment replaces any earlier onClick handler on the collider's object, so each wired
	/// collider reports only to OnClickEvent.
	/// </summary>
	protected override void AddUIEventListenerForCollider (BoxCollider collider)
	{
		UIEventListener.Get (collider.gameObject).onClick = OnClickEvent;
	}

	void Start ()
	{
		// Only English and Arabic move the label; other languages keep the prefab's x position and
		// pivot. With a left pivot, English text grows rightward from x -157; with a right pivot,
		// Arabic grows leftward from x 50.
		Vector3 searchLabelOffset = searchingButtonLabel.transform.localPosition;
		if (HNLocalizationUtils.GetCurrentLanguage () == "English") {
			searchLabelOffset.x = searchLabelXOffsetForEN;
			searchingButtonLabel.pivot = UIWidget.Pivot.Left;
		} else if (HNLocalizationUtils.GetCurrentLanguage () == "Arabic") {
			searchLabelOffset.x = searchLabelXOffsetForAR;
			searchingButtonLabel.pivot = UIWidget.Pivot.Right;
		}

		searchingButtonLabel.transform.localPosition = searchLabelOffset;

		BoxCollider collider = quickMatchButton.GetComponent<BoxCollider>();
		AddUIEventListenerForCollider (collider);

		collider = searchingButton.GetComponent<BoxCollider>();
		AddUIEventListenerForCollider (collider);

		quickMatchButton.gameObject.SetActive (false);
		searchingButton.gameObject.SetActive (false);
	}


	public void UpdateBackgroundScale (float bottomHeight) {
		Vector3 localScale = backgroundTexture.transform.localScale;
		float topHeight = topBackgroundSprite.transform.localScale.y;
		// Fills the gap between the top bar and the bottom area: with manualHeight 960, top 100
		// and bottom 200, the texture's y scale becomes 660.
		float height = scalableUIRoot.manualHeight - topHeight - bottomHeight;
		localScale.y = height;
		backgroundTexture.transform.localScale = localScale;
	}

	public void UpdateQuickMatchButtonLabel (bool isQuickMatching)
	{
		if (isQuickMatching == true)
		{
			// Stops the highlight pulse and restores the normal scale before the button is hidden.
			this.StopScalingObject (quickMatchButton.gameObject);
			quickMatchButton.gameObject.SetActive (false);

			searchingButton.gameObject.SetActive (true);
			StartCoroutine ("AnimateSearchingButtonText");
		}
		else
		{
			quickMatchButton.gameObject.SetActive (true);
			searchingButton.gameObject.SetActive (false);

			// Stopping by name works because the coroutine was started with the same string name.
			StopCoroutine ("AnimateSearchingButtonText");
		}
	}

	private IEnumerator AnimateSearchingButtonText ()
	{
		int maxDotNum = 3;
		int currentDotNum = 1;
		string originalText = HNStrings.Get ("CASINO_SEARCHING");
		while (searchingButton.isEnabled == true)
		{
			string searchText = originalText;
			for (int i=0; i<currentDotNum; ++i)
			{
				searchText += ".";  
			}
			HNLocalizationUtils.SetUILabelText (searchingButtonLabel, searchText);
			// Cycles the dot count through 1, 2, 3 and back to 1: at 3, 3 % 3 + 1 gives 1.
			currentDotNum = (currentDotNum % maxDotNum) + 1;
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void EnableBackButton ()
	{
		backButton.collider.enabled = true;
	}

    public void HighlightTutorialButton()
    {
        ScalingObject(quickMatchButton.gameObject);
    }
    public void HighlightQuickMatchButton()
    {
        ScalingObject(quickMatchButton.gameObject);
    }

    void ScalingObject(GameObject go)
    {
        // Pulses between the current scale and 1.1 times unit scale every half second, repeating
        // until StopScalingObject removes the tween.
        TweenScale scaleTween = TweenScale.Begin(go, 0.5f, Vector3.one * 1.1f);
        scaleTween.style = UITweener.Style.PingPong;
        scaleTween.delay = 0f;
        scaleTween.enabled = true;
    }

    void StopScalingObject(GameObject go)
    {
        TweenScale scaleTween = go.GetComponent<TweenScale>();
        if (scaleTween)
        {
            go.transform.localScale = scaleTween.from;
            UnityEngine.Object.Destroy(scaleTween);
        }
    }

    public void ShowTutorialButton()
    {
        HNLocalizationUtils.SetUILabelText(quickMatchButtonLabel, HNStrings.Get("CASINO_TUTORIAL"));
        quickMatchButton.gameObject.SetActive(true);
    }

    public void ShowQuickMatchButton()
    {
        HNLocalizationUtils.SetUILabelText(quickMatchButtonLabel, HNStrings.Get("CASINO_QUICK_MATCH"));
        quickMatchButton.gameObject.SetActive(true);
    }

    
}
