/*
 * Lays out a row of equal-width dialog elements across a fixed 492 width, resizing each element's
 * collider and sprites to the cell width on Add. Sort places the row below the previous segment
 * and fails when a standard button's label outgrows its border. ConvertToVertical can then rebuild
 * the row at full width.
 */
using System;
using UnityEngine;

public class AlertDialogHorizontalSegment : AlertDialogSegment {

	public float elementWidth { get; private set; }

	public AlertDialogHorizontalSegment(AlertDialogSegment _preSegment, float _elementWidth)
	{
		this.preSegment = _preSegment;
		this.elementWidth = _elementWidth;
	}

	public override void Add (Transform newElement)
	{
		base.Add (newElement);
		SetElementScale(newElement, elementWidth);
	}

	private void SetElementScale(Transform element, float targetWidth) 
	{
		BoxCollider elementCollider = element.GetComponent<BoxCollider>();
		if(elementCollider != null) {
			elementCollider.size = new Vector3(targetWidth, elementCollider.size.y, elementCollider.size.z);
		}

		// looking for the element transform with the max x-scale. 
		UISprite paddingSprite = null;
		float paddingWidth = 0;
		UISprite[] sprites = element.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites) {
			// The widest sprite is taken as the reference width, with the last one winning on
			// ties.
			if(sprite.transform.localScale.x >= paddingWidth) {
				paddingWidth = sprite.transform.localScale.x;
				paddingSprite = sprite;
			}
		}

		// resize scale 
		float scaleXDelta = targetWidth - paddingWidth;
		foreach(UISprite sprite in sprites) {
			float scaleX;

			if(sprite == paddingSprite) {
				scaleX = targetWidth;
			} else {
				scaleX = sprite.transform.localScale.x + scaleXDelta;
			}

			float scaleY = sprite.transform.localScale.y;
			sprite.transform.localScale = new Vector3(scaleX, scaleY, 1);
		}
	}

	public override bool Sort ()
	{
		int count = elements.Count;
		
		if(count == 0) return true;

		// y position
		float yPos = 0;
		if(this.preSegment != null) {
			// The row starts 30 below the previous segment's last element. For example, that
			// element at y -100 with height 50 puts this row at -180.
			yPos = preSegment.LastElementPosY - preSegment.LastElementHeight - 30f;
		}

		float segmentWidth = 492f;
		// Gap between elements across a fixed 492 width; e.g. two 240-wide elements leave a 12
		// gap. With a single element there is no gap.
		float delta = count > 1 ? (segmentWidth - count * elementWidth) / (count - 1) : 0f;

		// position
		for(int i = 0 ; i < count ; ++i) {
			if(!CheckIdealWidthSuitable(elements[i])) {
				return false;
			}
			// The first cell's centre is half a cell in from -246, so two 240-wide elements land
			// at -126 and 126.
			float posDelta = (elementWidth - segmentWidth) / 2 + (elementWidth + delta) * i;
			elements[i].localPosition = new Vector3(posDelta, yPos, 0);
		}

		return true;
	}

	private bool CheckIdealWidthSuitable(Transform element)
	{
		if(element.name.StartsWith("StandardButton_")) {
			// label scale 
			Transform label = element.FindChild("Label");
			Transform border = element.FindChild("Border");

			if(label.localScale.x > border.localScale.x) {
				//trying to convert horizontal to vertical layout
				return false;
			}
		}

		return true;
	}

	public AlertDialogVerticalSegment ConvertToVertical(int padding)
	{
		AlertDialogVerticalSegment segment = new AlertDialogVerticalSegment(preSegment, padding);
		foreach(Transform element in this.elements) {
			// Elements are widened to 492 and moved into the new segment, which keeps the same
			// predecessor.
			SetElementScale(element, 492);
			segment.Add(element);
		}

		return segment;
	}
}
