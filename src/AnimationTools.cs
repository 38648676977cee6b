/*
 * Draws a row of three buttons inside displayArea that step through the names of this object's
 * animation states and play the selected one. Start fills the name list once from the attached
 * Animation component. Each GUI pass, OnGUI reads that list through currentAnimationIndex and
 * wraps the index past either end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimationTools : MonoBehaviour
{
	public Rect displayArea;
	
	private ArrayList animationWillToPlay = new ArrayList();
	
	private int currentAnimationIndex;
	
	public virtual void  OnGUI ()
	{
		GUILayout.BeginArea(displayArea);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("<")) {
			currentAnimationIndex--;
			// On an empty list this wraps to -1, but the Count check below keeps that index from
			// being read.
			if (currentAnimationIndex < 0) {
				currentAnimationIndex = animationWillToPlay.Count - 1;
			}
		}
		// Indexes the list directly, so the name button is drawn only when the list has entries.
		if (animationWillToPlay.Count > 0 && GUILayout.Button(animationWillToPlay[currentAnimationIndex] as string)) {
			animation.Play(animationWillToPlay[currentAnimationIndex] as string);
		}
		if (GUILayout.Button(">")) {
			currentAnimationIndex++;
			if (currentAnimationIndex >= animationWillToPlay.Count) {
				currentAnimationIndex = 0;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	public virtual void  Start ()
	{
		foreach (AnimationState animationState in animation) {
			animationWillToPlay.Add(animationState.name);
		}
	}
}
