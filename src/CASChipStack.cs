/*
 * Turns a money amount into stacks of chip objects under a parent, one stack per denomination, and
 * reuses chip objects through a per-value pool. Update either adjusts the existing stacks by the
 * change since the last amount or rebuilds everything from the full amount. Both paths then add or
 * remove chips to match the target counts and lay out the stacks in rows of three. CalcChipCounts
 * splits the amount greedily, and AdjustChipCounts smooths the split toward stack heights within
 * given limits.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CASChipStack
{
	private const float MaxOffsetFactor = 0.05f;
	private const float StackSpacingFactor = 1.0f;
	private const int MaxHorizStacks = 3;
	private const int MinStackHeight = 2;
	private const int MaxStackHeight = 12;
	private const int AbsoluteMaxStackHeight = 30;
	private const int HysteresisAmount = 2;

	private GameObject parent;
	private CASChip template;
	/// <summary>
	/// Holds the positive denominations sorted highest first; every loop walks them in this order.
	/// </summary>
	private List<CASChipValue> reverseValues;
	private Dictionary<CASChipValue, List<CASChip>> chipsMap = new Dictionary<CASChipValue, List<CASChip>>();
	private Dictionary<CASChipValue, Stack<CASChip>> chipPool = new Dictionary<CASChipValue, Stack<CASChip>>(); 
	/// <summary>
	/// -1 marks that no amount has been shown yet.
	/// </summary>
	private long lastAmount = -1;

	public CASChipStack(GameObject parent, CASChip template)
	{
		this.parent = parent;
		this.template = template;

		this.minimizeNumberOfChips = false;
		this.minChipValue = 1;
		this.layout = CASChipLayout.HighValuesInCenter;

		reverseValues = new List<CASChipValue>();
		foreach (CASChipValue cv in Enum.GetValues(typeof(CASChipValue))) {
			if (cv <= 0) {
				continue;
			}
			reverseValues.Add(cv);
		}
		reverseValues.Sort();
		reverseValues.Reverse();
		
		for (int i = 0;i < reverseValues.Count;i++) {
			CASChipValue chipValue = reverseValues[i];
			chipsMap[chipValue] = new List<CASChip>();
		}
	}

	public long minChipValue {
		get;
		set;
	}

	public bool minimizeNumberOfChips {
		get;
		set;
	}

	public CASChipLayout layout {
		get;
		set;
	}

	/// <summary>
	/// Hands every placed chip to the caller and empties the stacks; these chips are not put back
	/// in the pool.
	/// </summary>
	public List<CASChip> TakeChips() {
		List<CASChip> chips = new List<CASChip>();

		foreach (KeyValuePair<CASChipValue, List<CASChip>> pair in chipsMap) {
			chips.AddRange(pair.Value);
			pair.Value.Clear();
		}

		return chips;
	}

	public void Update(long amount)
	{
		if (amount == lastAmount) {
			return; // no need to re-calculate if the amount didn't change
		}

		long deltaAmount = amount - lastAmount;

		if (lastAmount < 0) {
			deltaAmount = amount; // first calculation is amount + 0
		}

		lastAmount = amount;
		
		bool needsUpdate = false;

		Dictionary<CASChipValue, int> chipCounts = CalcChipCounts(deltaAmount);

		// make sure to clear all chips if removed them all
		if (minimizeNumberOfChips) {
			needsUpdate = true;
		} else {
			for (int i = 0; i < reverseValues.Count; i++) {
				CASChipValue chipValue = reverseValues[i];

				// Each target is the current count plus the split of the delta, which is negative
				// when the amount shrinks; a negative target, or a stack that would appear or
				// disappear, forces a rebuild.
				chipCounts[chipValue] += chipsMap[chipValue].Count;

				if (chipCounts[chipValue] < 0
				    || ((chipCounts[chipValue] == 0) && (chipsMap[chipValue].Count != 0))
				    || ((chipCounts[chipValue] != 0) && (chipsMap[chipValue].Count == 0))) {
					needsUpdate = true;
				}
			}
		}

		if (needsUpdate) {
			// start chipCounts over, since we cleared the chips out of the chipsMap
			chipCounts = CalcChipCounts(amount);
		}

		if (!needsUpdate) {
			// adjust our counts
			AdjustChipCounts(chipCounts, HysteresisAmount, MaxStackHeight);

			// determine if any counts have gotten to zero
			for (int i = 0; i < reverseValues.Count; i++) {
				CASChipValue chipValue = reverseValues[i];
				if (((chipCounts[chipValue] == 0) && (chipsMap[chipValue].Count != 0))
				    || ((chipCounts[chipValue] != 0) && (chipsMap[chipValue].Count == 0))) {
					needsUpdate = true;
				}
			}
		}

		if (needsUpdate) {
			// start over since some of our counts are zero and some weren't
			chipCounts = CalcChipCounts(amount);

			if (!minimizeNumberOfChips) {
				// A rebuild smooths toward stacks of 4 to 10 chips unless minimizeNumberOfChips
				// keeps the plain greedy split; ClearChips then pools every chip, so all of them
				// are placed again.
				AdjustChipCounts(chipCounts, HysteresisAmount * 2, 10);
			}

			ClearChips();
		}

		Vector3 lastSize = Vector3.zero;
		int stackCount = 0;
		float u = 0f;
		float v = 0f;
		float sizeFactor = 0.8f;
		float verticalSizeFactor = 0.8f;
		for (int i = 0; i < reverseValues.Count; i++) {
			CASChipValue chipValue = reverseValues[i];

			// A positive difference adds chips on top of the stack; a negative one removes them
			// from the top.
			deltaAmount = chipCounts[chipValue] - chipsMap[chipValue].Count;

			for (long j = 0; j < Mathf.Abs(deltaAmount); j++) {
				if (deltaAmount > 0) {
					// The first chip's measured size is passed along so later chips skip measuring
					// bounds.
					lastSize = AddChip(chipValue, u, v, lastSize);
				} else {
					RemoveChip(chipValue, u);
				}
			}

			if (chipsMap[chipValue].Count != 0) {
				stackCount++;

				// Picks the next stack slot: in the centre layout the slots go 0, +0.8, -0.8 along
				// u, later slots shift by 0.4 once three stacks exist, and every third stack
				// starts a new row 0.8 further along v.
				int xStack = stackCount % MaxHorizStacks;
				float evenStackOffset = stackCount / MaxHorizStacks == 0 ? 0 : sizeFactor / 2;
				if (layout == CASChipLayout.HighValuesOnEnds) {
					u = sizeFactor * xStack + evenStackOffset;
				} else {
					// set 0, 1, -1, 2, -2, ... for xStack
					if (xStack % 2 != 0) {
						u = sizeFactor * ((xStack + 1) / 2) - evenStackOffset;
					} else {
						u = -sizeFactor * (xStack / 2) - evenStackOffset;
					}
				}

				if (xStack == 0) {
					v += verticalSizeFactor;
				}
			}
		}

		// verification
		long realAmount = 0;
		// Sums the placed chips and warns if they do not add up to the requested amount.
		for (int i = 0; i < reverseValues.Count; i++) {
			CASChipValue chipValue = reverseValues[i];
			realAmount += (long) chipsMap[chipValue].Count * (long) chipValue;
		}

		if (realAmount != amount) {
			CASDebug.LogWarning("CASChipStack.Update(" + amount + "): new amount of chips is incorrect: " + this.ToString());
		}
	}

	private Dictionary<CASChipValue, int> CalcChipCounts(long money)
	{
		bool negativeAmount = false;
		if (money < 0) {
			negativeAmount = true; // signal that we need to create negatively valued stacks
		}

		// Works on the magnitude; the sign is put back on the counts at the end.
		money = (long) Mathf.Abs(money);

		Dictionary<CASChipValue, int> chipCounts = new Dictionary<CASChipValue, int>();
		long remainingMoney = money;
		for (int i = 0; i < reverseValues.Count; i++) {
			CASChipValue chipValue = reverseValues[i];

			long chipFaceValue = (int) chipValue;

			int chipCount = (int) (remainingMoney / chipFaceValue);

			remainingMoney -= chipFaceValue * chipCount;
			
			// No denomination gets more than 30 chips.
			chipCount = Math.Min(chipCount, AbsoluteMaxStackHeight);

			// When the lowest denomination is at least 10 and the amount does not end in 5, an odd
			// count of 25s is made even. For 80 with 25s and 10s, three 25s would leave 5, so one
			// is returned and the remaining 30 becomes three 10s.
			if (chipFaceValue == 25
			    && (int) reverseValues[reverseValues.Count - 1] >= 10
			    && money % 10 != 5
			    && chipCount % 2 == 1) {
				chipCount--;
				remainingMoney += chipFaceValue;
			}

			if (negativeAmount) {
				chipCounts[chipValue] = -chipCount;
			} else {
				chipCounts[chipValue] = chipCount;
			}
		}
		
		return chipCounts;
	}

	private void AdjustChipCounts(Dictionary<CASChipValue, int> counts, int minHeight, int maxHeight)
	{
		long originalAmount = ChipsAmount(counts);
		int stackNumber = 0;
		for (int i = 0; i < reverseValues.Count - 1; i++) {
			CASChipValue smallerChipValue = reverseValues[i];
			CASChipValue largerChipValue = reverseValues[i + 1];
			
			// smallerChipValue holds the higher denomination of the pair, so the factor is how
			// many lower chips one higher chip is worth; 100 over 50 gives 2.
			int chipValueFactor = (int) reverseValues[i] / (int) reverseValues[i + 1];

			// take smaller stacks and add to larger stack until the larger stack is at least minHeight chips
			while (counts[smallerChipValue] > 0
			       && counts[largerChipValue] < minHeight
			       && counts[largerChipValue] >= minChipValue) {
				counts[smallerChipValue]--;
				counts[largerChipValue] += chipValueFactor;
			}

			// Applies only to the first non-empty higher stack: if it is shorter than minHeight,
			// all of it is converted into lower chips.
			if (stackNumber == 0 && counts[smallerChipValue] > 0 && counts[smallerChipValue] < minHeight) {
				// round up all remaining amount
				counts[largerChipValue] += counts[smallerChipValue] * chipValueFactor;
				counts[smallerChipValue] = 0;
			}
			
			// try to take from larger stacks and give to smaller stacks too much larger stack
			while (counts[largerChipValue] > maxHeight) {
				counts[largerChipValue] -= chipValueFactor;
				counts[smallerChipValue]++;
			}
			
			if (counts[smallerChipValue] > 0) {
				++stackNumber;
			}
		}

		long newAmount = ChipsAmount(counts);
		// The conversions must keep the total; a mismatch is only logged.
		if (newAmount != originalAmount) {
			CASDebug.LogWarning("AdjustChipsCount() failed!");
		}
	}

	private long ChipsAmount(Dictionary<CASChipValue, int> counts) {
		long val = 0;

		for (int i = 0; i < reverseValues.Count; i++) {
			CASChipValue chipValue = reverseValues[i];

			val += (long) counts[chipValue] * (long) chipValue;
		}

		return val;
	}

	private Vector3 AddChip(CASChipValue chipValue, float u, float v)
	{
		return AddChip(chipValue, u, v, Vector3.zero);
	}

	private Vector3 AddChip(CASChipValue chipValue, float u, float v, Vector3 sizeInfo) {
		CASChip chip = GetChipFromPool(chipValue);

		chip.transform.parent = parent.transform;

		// The size is measured once from the renderer bounds, scaled by localScale, and reused for
		// the rest of the pass.
		if (sizeInfo == Vector3.zero) {
			sizeInfo = chip.renderer.bounds.size;
			Vector3 scale = chip.transform.localScale;
			sizeInfo = new Vector3(sizeInfo.x * scale.x, sizeInfo.y * scale.y, sizeInfo.z * scale.z);
		}

		// x and z get up to 5% random jitter; y places each new chip one chip height above the
		// previous one.
		float x = -u * StackSpacingFactor * sizeInfo.x 
			- UnityEngine.Random.Range(-sizeInfo.x * MaxOffsetFactor, sizeInfo.x * MaxOffsetFactor);
		float y = chipsMap[chipValue].Count * sizeInfo.y; // whole height of the chip
		float z = -v * sizeInfo.z 
			- UnityEngine.Random.Range(-sizeInfo.z * MaxOffsetFactor, sizeInfo.z * MaxOffsetFactor);

		chip.transform.localPosition = new Vector3(x, y, z);
		chipsMap[chipValue].Add(chip);

		return sizeInfo;
	}
	
	private void RemoveChip(CASChipValue chipValue, float u)
	{
		List<CASChip> chips = chipsMap[chipValue];
		if (chips.Count > 0) {
			// Takes the topmost chip, the one added last.
			CASChip chip = chips[chips.Count - 1];
			chips.RemoveAt(chips.Count - 1);
			chip.gameObject.SetActive(false);
			AddChipToPool(chip);
		}
	}

	// clear the chips for complete rebuilding
	private void ClearChips() {
		foreach (KeyValuePair<CASChipValue, List<CASChip>> pair in chipsMap) {
			foreach (CASChip chip in pair.Value) {
				chip.gameObject.SetActive(false);

				AddChipToPool(chip);
			}
			pair.Value.Clear();
		}
	}
	
	private CASChip GetChipFromPool(CASChipValue chipValue)
	{
		if (!chipPool.ContainsKey(chipValue) || chipPool[chipValue].Count == 0) {
			// An empty pool is refilled with five new clones of the template for this value.
			for (int i = 0; i < 5; i++) {
				CASChip fiveChips = CASChip.CreateMoveableChip(chipValue, template);
				AddChipToPool(fiveChips);
			}			
		}
		
		CASChip pooledChip = chipPool[chipValue].Pop();
		
		pooledChip.gameObject.SetActive(true);
		return pooledChip;
	}

	private void AddChipToPool(CASChip c)
	{
		c.gameObject.SetActive(false);

		// chip pool functionality
		if (!chipPool.ContainsKey(c.Value)) {
			chipPool[c.Value] = new Stack<CASChip>();
		}
		
		chipPool[c.Value].Push(c);
	}
	
	private string ChipCountsToString(Dictionary<CASChipValue, int> counts)
	{
		string result = string.Empty;
		foreach (CASChipValue cv in reverseValues) {
			result += ((long) cv).ToString() + ": " + counts[cv] + ", ";
		}
		return result;
	}

	public override string ToString()
	{
		string result = string.Empty;
		foreach (CASChipValue cv in reverseValues) {
			result += ((long) cv).ToString() + ": " + chipsMap[cv].Count + ", ";
		}
		return result;
	}
}
