/*
 * Lays out an opponent's lists inside a clipped UIPanel whose height comes from the screen aspect
 * ratio. Title and item rows are stacked downward from TITLE_PADDING. Dragging is added only when
 * the content is taller than the viewport. While scrolling, enableRange is shifted each frame by
 * the clip's movement, so the items' Update calls can show or hide rows.
 */
using UnityEngine;
using System.Collections;

public class OpponentShitlistViewController : HNViewController
{
	public GameObject root;
	
	//title
	public GameObject firstTitle;
	public GameObject secondTitle;
	public UILabel oppNameLabel;
	public string oppName = string.Empty;
	
	public GameObject itemPrefab;
	
	private float viewportHeight;
	private float clipHeight;
	private float clipCenterY;
	private UIPanel panel;
	private float scrollOffset;
	private bool enableScroll;
	
	/// <summary>
	/// The band in root-local y where item rows stay active: x is the top and y is the bottom.
	/// </summary>
	public Vector2 enableRange = new Vector2();
	
	private readonly float ITEM_HEIGHT = 80.0f;
	private readonly float TITLE_HEIGHT = 50.0f;
	
	private readonly float ITEM_X_OFFSET = -320.0f;
	private readonly float VIEWPORT_WIDTH = 640.0f;
	private readonly float TITLE_PADDING = -220.0f;
	
	public void Start()
	{
		NGUITools.SetActive(firstTitle, false);
		NGUITools.SetActive(secondTitle, false);
		UpdateLayout();
		// Example on a 640x960 screen: viewportHeight is 960, clipHeight is 740 and clipCenterY is
		// -590, giving enableRange (520, -1700). That band reaches one clip height past each side
		// of the visible area.
		enableRange.x = TITLE_PADDING + clipHeight;
		enableRange.y = -viewportHeight - clipHeight;
	}
	
	private void UpdateLayout()
	{
		panel = root.GetComponent<UIPanel>();
		// The viewport is measured in units where the width is 640, so its height scales with
		// Screen.height/Screen.width.
		viewportHeight = VIEWPORT_WIDTH * Screen.height / Screen.width;
		clipHeight = viewportHeight + TITLE_PADDING;
		clipCenterY = TITLE_PADDING - clipHeight / 2.0f;
		panel.clipRange = new Vector4(0.0f, clipCenterY, VIEWPORT_WIDTH, clipHeight);
	}
	
	public void Update()
	{
		if(!enableScroll)
		{
			// Without scrolling, the root is pinned at the origin every frame.
			root.transform.localPosition = Vector3.zero;
		}
		else
		{
			CalculateEnableRange();
		}
	}
	
	private void CalculateEnableRange()
	{
        // currentOffset is how far the clip centre has moved from its initial y, with the sign
        // flipped. Example: a centre moving from -590 to -690 gives an offset of 100, so both
        // bounds drop by 100.
        float currentOffset = -(panel.clipRange[1] - clipCenterY);
		if(currentOffset != scrollOffset)
		{
			float offset = currentOffset - scrollOffset;
			enableRange.x -= offset;
			enableRange.y -= offset;
			scrollOffset = currentOffset;
		}
	}
	
	private float CalculatePanelHeight(Hashtable data)
	{
		float panelHeight = 0.0f;
		foreach(string key in data.Keys)
		{
			ArrayList opponentInfos = data[key] as ArrayList;
			
			int itemCount = opponentInfos.Count;
			if (itemCount > 0) {
				panelHeight += TITLE_HEIGHT + ITEM_HEIGHT * itemCount;
			}
		}
		
		return panelHeight;
	}
	
	public override void LoadData(System.Collections.Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(oppNameLabel, string.Format(HNStrings.Get(HNString.OPPONENT_SHITLIST), oppName));
		
		int titleIndex = 0;
		float yPos = TITLE_PADDING;
		
		// Hashtable enumeration order is unspecified, so which key gets firstTitle depends on it.
		// Empty lists still advance titleIndex, and any key after the second also uses
		// secondTitle.
		foreach(string key in data.Keys)
		{
			ArrayList opponentInfos = data[key] as ArrayList;
			
			int itemCount = opponentInfos.Count;
			if (itemCount == 0) {
				titleIndex++;
				continue;
			}
			
			GameObject title = (titleIndex == 0) ? firstTitle : secondTitle;
			title.transform.localPosition = new Vector3(0.0f, yPos, 0.0f);
			NGUITools.SetActive(title, true);
			
			yPos -= TITLE_HEIGHT;
			
			for(int i = 0; i < itemCount; i++)
			{
				GameObject newItem = NGUITools.AddChild(root, itemPrefab);
				newItem.name = "OpponentShitlistItem";
				
				newItem.transform.localPosition = new Vector3(ITEM_X_OFFSET, yPos, 0.0f);
				OpponentShitlistItemViewController listItemViewController = newItem.GetComponent<OpponentShitlistItemViewController>();
				// Backgrounds alternate within each section, starting from "list-bg-two" for the
				// first item.
				if (i % 2 == 0)
				{
					listItemViewController.bgName = "list-bg-two";
				}
				else
				{
					listItemViewController.bgName = "list-bg-one";
				}
				listItemViewController.LoadData(opponentInfos[i] as Hashtable);
				listItemViewController.listController = this;
				
				yPos -= ITEM_HEIGHT;
			}
			
			titleIndex++;
		}
		
		// yPos ends as the negative content height. Example: two titles and 10 items give
		// -220-100-800=-1120, and 1120>960 enables dragging.
		if (-yPos > viewportHeight)
		{
			UIDraggablePanel draggablePanel = root.AddComponent<UIDraggablePanel>();
			draggablePanel.disableDragIfFits = true;
			draggablePanel.scale = new Vector3(0.0f, 1.0f, 0.0f);
			enableScroll = true;
		}
		
		BoxCollider[] boxColliders = root.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider col in boxColliders)
		{
			// Every BoxCollider under root, including those on rows added above, reports clicks
			// through OnClickWithObject.
			UIEventListener.Get(col.gameObject).onClick = this.OnClickWithObject;
		}
	}
	
	public void ResetBackground()
	{
		// Only rows marked selected get their background restored.
		OpponentShitlistItemViewController[] items = root.GetComponentsInChildren<OpponentShitlistItemViewController>();
		foreach (OpponentShitlistItemViewController item in items)
		{
			if(item.selected)
			{
				item.selected = false;
				item.SetBackground();
			}
		}
	}
}
