/*
 * Builds an alert dialog's layout from segments: callers open one vertical or horizontal segment
 * at a time, add primitives to it, close it, and then call Finish. A few Updates later, a single
 * layout pass sorts the segments in order and rebuilds any horizontal row that doesn't fit as a
 * vertical one. The same pass sizes the background to the content and moves every segment by half
 * that height. Reset removes everything so the next dialog can be built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlertDialogComposer : MonoBehaviour {

	private enum Status {
		COMPOSING = 0,
		COMPOSE_FINISHED = 1,
		COULD_UPDATE = 3
	}

	public Transform backgroundTrans;
	public Transform elementParentTrans;

	private List<AlertDialogSegment> segments = new List<AlertDialogSegment>();
	
	private AlertDialogSegment currentComposing;

	private Status state = Status.COMPOSING;

	public void Update()
	{
		// After Finish sets the state to 1, it climbs one step per Update through the unnamed
		// value 2. The layout therefore runs on the third Update, and the state then moves past 3,
		// so the layout runs only once until Reset.
		if (state < Status.COULD_UPDATE) {
			state++;
		} else if(state == Status.COULD_UPDATE) {
			UpdateLayout();
			state++;
		}
	}

	private void UpdateLayout()
	{
		for(int i = 0 ; i < segments.Count ; ++i) {
			// Each segment places itself below its predecessor, so the order matters. A failed
			// horizontal row is rebuilt as a vertical segment and the next segment is relinked to
			// it; otherwise that next segment would measure from the discarded row.
			if(!segments[i].Sort() && segments[i] is AlertDialogHorizontalSegment){
				AlertDialogHorizontalSegment horizontal = segments[i] as AlertDialogHorizontalSegment;
				segments[i] = (AlertDialogSegment)horizontal.ConvertToVertical(30);
				segments[i].Sort();
				if(i < segments.Count - 1) {
					segments[i + 1].PreSegment = segments[i];
				}
			}
		}

		float scaleX = backgroundTrans.localScale.x;
		float scaleY = 0;

		int count = segments.Count;
		if(count > 0) {
			AlertDialogSegment lastSegment = segments[count - 1];
			// For example, a last element at y -300 with height 60 gives 60 + 42 + 300 = 402. With
			// no segments the height stays 0.
			scaleY = lastSegment.LastElementHeight + 42f - lastSegment.LastElementPosY;
		}
		
		
		backgroundTrans.localScale = new Vector3(scaleX, scaleY, 1);
		
		float offset = scaleY / 2;
		foreach(AlertDialogSegment segment in segments) {
			segment.Move(offset);
		}
	}

	public void Reset()
	{
		foreach(AlertDialogSegment segment in segments) {
			segment.Remove();
		}
		segments.Clear();
		currentComposing = null;
		state = Status.COMPOSING;
	}

	public void BeginVertical(int padding)
	{
		if(currentComposing != null) {
			HNDebug.LogError ("Error, Call corresponding End first before you begin a segment.");
			return;
		}

		AlertDialogSegment preSegment = segments.Count > 0 ? segments[segments.Count - 1] : null;
		currentComposing = new AlertDialogVerticalSegment(preSegment, padding);
	}

	public void EndVertical()
	{
		if(currentComposing == null) {
			HNDebug.LogError ("Error, Call corresponding Begin first before you end a segment");
			return;
		}

		// Empty segments are dropped here, so they never become a later segment's predecessor,
		// which is taken at Begin from this list.
		if(currentComposing.ElementCount > 0) {
			segments.Add(currentComposing);
		}
		currentComposing = null;
	}

	public void BeginHorizontal(int elementWidth)
	{
		if(currentComposing != null) {
			HNDebug.LogError ("Error, Call corresponding End first before you begin a segment.");
			return;
		}

		AlertDialogSegment preSegment = segments.Count > 0 ? segments[segments.Count - 1] : null;
		currentComposing = new AlertDialogHorizontalSegment(preSegment, elementWidth);
	}

	public void EndHorizontal()
	{
		if(currentComposing == null) {
			HNDebug.LogError ("Error, Call corresponding Begin first before you end a segment");
			return;
		}
		
		// currentComposing is cleared here, so a following Begin call can start a new segment.
		if(currentComposing.ElementCount > 0) {
			segments.Add(currentComposing);
		}
		currentComposing = null;
	}

	public Transform AddElement(ElementPrimitiveType type, string content, object context = null)
	{
		// Returns null and adds nothing for null or empty content, and callers test for that null.
		// This must be called between a Begin and its End.
		if(string.IsNullOrEmpty(content)) {
			return null;
		}

		Transform primitive = CreateDialogPrimitive(type, content, context);

		currentComposing.Add(primitive);

		return primitive;
	}

	public Transform AddInputElement(string hintString, UIInput.KeyboardType keyboardType, UIInput.OnSubmit onSubmit)
	{
		// A null hint, or a negative keyboard type (which AlertDialogData reports when there is no
		// text field), adds no input. An empty hint still adds one.
		if(hintString == null || keyboardType < 0) {
			return null;
		}

		Transform primitive = CreateDialogPrimitive(ElementPrimitiveType.INPUT, hintString, null);

		UIInput input = primitive.GetComponent<UIInput>();
		input.type = keyboardType;
		input.onSubmit = onSubmit;

		currentComposing.Add(primitive);
		return primitive;
	}

	public void Finish()
	{
		state = Status.COMPOSE_FINISHED;	
	}

	private Transform CreateDialogPrimitive(ElementPrimitiveType primitive, string elementContent, object context)
	{
		DialogPrimitiveBaseCreator creator = DialogPrimitiveBaseCreator.Instantiate(primitive, elementContent, transform, elementParentTrans);

		if(creator == null) return null;

		return creator.CreatePrimitive(context);

	}
}
