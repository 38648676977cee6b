/*
 * Shows a bet as a chip stack under a given parent: Update stores the amount and redraws the
 * stack, and Show toggles the whole parent object.
 */
using System.Collections.Generic;

using UnityEngine;

public class BetView
{
    private GameObject stackContainer;
    private CASChipStack stack;
  
    public long amount{ get; private set; }
    
  	public BetView(GameObject stackParent, CASChip chipTemplate, CASChipLayout layout)
  	{  		
  		stackContainer = stackParent;
		stack = new CASChipStack(stackParent, chipTemplate);
        stack.minimizeNumberOfChips = true;
		stack.layout = layout;
    }

    public void Show(bool show)
    {
        stackContainer.SetActive(show);
    }

    public void SetMinimumChipValue(long min)
    {
        stack.minChipValue = min;
    }

    public void Update(long amount, string prefix="")
    {
        this.amount = amount;
        stack.Update(amount);
    }
    
    public List<CASChip> TakeChips()
    {
        List<CASChip> chips = stack.TakeChips();
        // Runs after the chips are taken, so amount reads zero and the stack is redrawn empty.
        Update(0);
        return chips;
    }
}
