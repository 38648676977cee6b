using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// Class: CASStackedPot
/// Description:
/// This class represents the UI for the two chip stacks that count up the money (in the poker
/// game, this would be the pot).  It has two child chip stack that move chips to from locations
/// and it moves them towards the stack's base GameObject location.
public class CASStackedPot : MonoBehaviour 
{
	
	/// Field: chipTemplate
	/// Get or set the chip template from which to construct all individual chip stack chips.
	public GameObject chipTemplate;
	
	/// Field: opponentsStackLocation
	/// The location where the opponent's stack is placed within the pot chips area.
	public GameObject opponentsStackLocation;
	/// Field: playersStackLocation
	/// The location where the player's stack is placed within the pot chips area.
	public GameObject playersStackLocation;
	
	public CASChipStack opponentsStack; 
	public CASChipStack playersStack;
	
	/// Property: amount
	/// The amount of money in the pot.
	public long amount { get; set; }
	
	/// Function: Awake
	/// Start this component up
  public void Awake() 
  {
		// The template must carry a CASChip. Both stacks build their chips from it.
		CASChip chipTemplateComp = chipTemplate.GetComponent<CASChip>();
		opponentsStack = new CASChipStack(opponentsStackLocation, chipTemplateComp);
		playersStack = new CASChipStack(playersStackLocation, chipTemplateComp);
		
		// Both stacks show the fewest chips for their value.
		opponentsStack.minimizeNumberOfChips = playersStack.minimizeNumberOfChips = true;
	}

	public void AddChips(List<CASChip> addingChips, CASGameRole r, bool animate, float moveTimeSecs)
	{
		// An empty list starts no coroutine, so the stacks are not redrawn either.
		if (0 == addingChips.Count) return;
		

		// Any role other than Player or Dealer sends the chips to the pot's own centre.
		switch (r)
		{
		case CASGameRole.Player:
			// The player's chips are displayed on the right side of the pot.
			StartCoroutine(MoveChipsToPot(addingChips, playersStackLocation.transform.position, animate, moveTimeSecs));
			break;
		case CASGameRole.Dealer:
			// The opponent's chips are displayed on the left side of the pot.
			StartCoroutine(MoveChipsToPot(addingChips, opponentsStackLocation.transform.position, animate, moveTimeSecs));
			break;
		default:
			// Neutral role, the chips are displayed in the middle of the pot.
			StartCoroutine(MoveChipsToPot(addingChips, base.transform.position, animate, moveTimeSecs));
			break;
		}
	}
	
	private IEnumerator MoveChipsToPot(List<CASChip> addingChips, Vector3 target, bool animate, float moveTimeSecs)
	{
		if (animate && addingChips.Count > 0) 
		{
			// The offset comes from the first chip only, and every chip moves by that same vector,
			// so the group keeps its spread. For example, a first chip at (0,0) with the target at
			// (3,4) moves every chip by (3,4).
			Transform chipT = addingChips[0].TransformRef;
			Vector3 dir = (target - chipT.position).normalized;
			float movingDist = (target - chipT.position).magnitude;					
			
			for (int i = 0; i < addingChips.Count; i++) 
			{
				CASChip chip = addingChips[i];
				chip.TransformRef.parent = null; // Note that I make sure to move the chips outside the layout container because it will attempt to 'instantiate' the chips and we don't need that
				Vector3 targetPos = movingDist*dir+addingChips[i].TransformRef.position;
				TweenPosition posScript = TweenPosition.Begin(chip.ObjectRef, moveTimeSecs, targetPos);
				// The start is set again after Begin so the tween starts from the chip's current
				// position.
				posScript.from = addingChips[i].TransformRef.position;
				posScript.style = UITweener.Style.Once;
				posScript.method = UITweener.Method.EaseOut;
				posScript.enabled = true;
			}
			
			// The chips are removed at 80% of the move time, before the ease-out ends. With 1 s,
			// that is at 0.8 s.
			yield return new WaitForSeconds(moveTimeSecs*0.8f);
		}

		for (int i = 0; i < addingChips.Count; i++) 
		{
			addingChips[i].ObjectRef.SetActive(false); // Destroy's aren't instant so hide it immediately
			GameObject.Destroy(addingChips[i].ObjectRef);
		}
		
			
		// The amount is read after the wait and is not changed by the chips added here. An odd
		// amount gives the extra unit to the opponent: 101 splits into 50 and 51.
		long half = amount / 2;
		playersStack.Update(half);
		opponentsStack.Update(amount-half);
	}
	
	/// Function: MoveChips
	/// Move chips to a destination
	public void MoveChips(Transform destination, float animLengthSecs = 1.0f) 
	{
		// Only the second call clears the amount, so it is reset once, after both stacks are
		// taken.
		MovePlayersChips(destination, false, animLengthSecs);
		MoveOpponentsChips(destination, true, animLengthSecs);
	}
	
	public void MovePlayersChips(Transform destination, bool clearPot, float animLengthSecs = 1.0f)
	{
		MoveAPlayersChips(destination, playersStack, clearPot, animLengthSecs);
	}
	
	public void MoveOpponentsChips(Transform destination, bool clearPot, float animLengthSecs = 1.0f)
	{
		MoveAPlayersChips(destination, opponentsStack, clearPot, animLengthSecs);
	}
	
	private void MoveAPlayersChips(Transform destination, CASChipStack stack, bool clearPot, float animLengthSecs = 1.0f)
	{
		// Go through and move each chip to its new location.
		List<CASChip> chipsToMove = stack.TakeChips();
		for (int i = 0; i < chipsToMove.Count; i++ ) 
		{
			CASChip chipToMove = chipsToMove[i];
			// A length of zero or less skips the animation and destroys the chips.
			if (animLengthSecs > 0.0F) 
			{
				StartCoroutine(chipToMove.GoTo(destination, animLengthSecs));
			} 
			else 
			{
                GameObject.Destroy(chipToMove.ObjectRef);
			}
		}
		
	    if (clearPot) 
		{
	        amount = 0;
	    }
	}
	
	
    /// Function: CleanUp
    /// Clean up for the end of the round.
    public void CleanUp() {
        // Zeroing first means both stacks are redrawn empty.
        amount = 0;

		opponentsStack.Update(amount);
		playersStack.Update(amount);
    }
	
}
