// Replacement for the NGUI toolkit (2.x), written from the game's callers: panels, roots, anchors, grids,
// tables, draggable panels and widget bounds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>Centre x, y and size z (width), w (height) of the clipped area.</summary>
	public Vector4 clipRange;
	public bool widgetsAreStatic;
	internal float alpha = 1f;
	public Transform cachedTransform { get { return transform; } }
}

public class UIRoot : MonoBehaviour
{
	// The stand-in's screen height, so that one UI unit is one pixel.
	public int manualHeight = 960;
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public UIWidget widgetContainer;
	public Vector2 relativeOffset;
}

/// <summary>Lays its active children out in rows of maxPerLine cells (one row when 0), in child order.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			int col = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

/// <summary>Stacks its active children from the top down by their widgets' bounds, padding between them.</summary>
public class UITable : MonoBehaviour
{
	public Vector2 padding;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		float y = 0f;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 s = t.localScale;
			t.localPosition = new Vector3(padding.x - b.min.x * s.x, -padding.y - y - b.max.y * s.y, t.localPosition.z);
			y += b.size.y * s.y + padding.y * 2f;
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public bool disableDragIfFits;
	public Vector3 scale = Vector3.one;

	// NGUI requires a panel beside the draggable panel.
	public UIPanel panel { get { return GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>(); } }

	/// <summary>True when the content is taller than the clipped area.</summary>
	public bool shouldMoveVertically
	{
		get
		{
			return NGUIMath.CalculateRelativeWidgetBounds(transform).size.y > panel.clipRange.w;
		}
	}

	public void DisableSpring() { }

	public void ResetPosition() { }

	public bool RestrictWithinBounds(bool instant) { return false; }

	/// <summary>A wheel scroll: moves the screen's scroll bar by delta of its range, down for a negative delta.</summary>
	public void Scroll(float delta)
	{
		UIScrollBar bar = transform.root.GetComponentsInChildren<UIScrollBar>().FirstOrDefault();
		if (bar != null) bar.scrollValue -= delta;
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

public static class NGUIMath
{
	/// <summary>The bounds of the widgets under t, in t's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		List<Vector3> corners = new List<Vector3>();
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
		{
			Vector2 size = w.relativeSize, off = w.pivotOffset;
			float x0 = -off.x * size.x, y1 = off.y * size.y;
			foreach (Vector3 c in new[] { new Vector3(x0, y1, 0f), new Vector3(x0 + size.x, y1 - size.y, 0f) })
				corners.Add(t.InverseTransformPoint(w.transform.TransformPoint(c)));
		}
		if (corners.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z));
		Vector3 max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z));
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
