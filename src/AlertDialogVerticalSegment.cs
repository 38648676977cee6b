using UnityEngine;

/// <summary>
/// Elements stacked top to bottom and centred, padding apart and padding below the previous
/// segment; the dialog's first element starts below the top margin.
/// </summary>
public class AlertDialogVerticalSegment : AlertDialogSegment
{
	private readonly int padding;

	public AlertDialogVerticalSegment(AlertDialogSegment _preSegment, int _padding)
	{
		this.preSegment = _preSegment;
		this.padding = _padding;
	}

	public override bool Sort()
	{
		float yPos = -AlertDialogConstants.FIRST_ELEMENT_PADDING_TOP;
		if (preSegment != null)
		{
			yPos = preSegment.LastElementPosY - preSegment.LastElementHeight - padding;
		}
		foreach (Transform element in elements)
		{
			element.localPosition = new Vector3(0f, yPos, 0f);
			yPos -= HeightOf(element) + padding;
		}
		return true;
	}
}
