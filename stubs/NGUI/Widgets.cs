// Replacement for the NGUI toolkit (2.x), written from the game's callers: widgets, sprites, labels, fonts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	internal int depth;
	public Pivot pivot = Pivot.Center;
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The widget's size in its own transform's units (a sprite is one unit, scaled by the transform).</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	public void MarkAsChanged() { }

	public void MarkAsChangedLite() { }

	/// <summary>The pivot's offset inside the widget's rectangle: x 0 (left) to 1, y 0 (top) to 1 (bottom).</summary>
	internal Vector2 pivotOffset { get { int p = (int)pivot; return new Vector2(p % 3 * 0.5f, p / 3 * 0.5f); } }
}

/// <summary>An atlas of blank art: it lists no sprites.</summary>
public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite>();
}

public class UISprite : UIWidget
{
	public UIAtlas atlas { get; set; }
	public string spriteName;
	public float fillAmount = 1f;
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
}

public class UITiledSprite : UISprite
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material = new Material((Shader)null);
}

/// <summary>A sprite animation over blank art: there are no frames to show.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;

	public void Reset() { }
}

/// <summary>A monospaced font: each character is half the font size wide, each line one size high.</summary>
public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	const float CharWidth = 0.5f;

	public int size = 20;

	/// <summary>The printed size of the text in units of the font size.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle) { return Printed(text); }

	/// <summary>Breaks the text at spaces so that no line is wider than maxWidth (in units of the font size).</summary>
	public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding, SymbolStyle symbolStyle) { return Wrap(text, maxWidth, maxLineCount); }

	internal static Vector2 Printed(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		return new Vector2(lines.Max(l => l.Length) * CharWidth, lines.Length);
	}

	internal static string Wrap(string text, float maxWidth, int maxLineCount)
	{
		if (string.IsNullOrEmpty(text) || maxWidth <= 0f) return text;
		int perLine = Math.Max(1, (int)(maxWidth / CharWidth));
		List<string> lines = new List<string>();
		foreach (string para in text.Split('\n'))
		{
			string line = "";
			foreach (string word in para.Split(' '))
			{
				string next = line.Length == 0 ? word : line + " " + word;
				if (next.Length > perLine && line.Length > 0) { lines.Add(line); line = word; }
				else line = next;
			}
			lines.Add(line);
		}
		if (maxLineCount > 0 && lines.Count > maxLineCount) lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
		return string.Join("\n", lines);
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	string mText = "";

	public UIFont font { get; set; }
	public int lineWidth;
	public int maxLineCount;
	public bool multiLine = true, shrinkToFit, supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>The printed size of the text, wrapped at lineWidth, in units of the label's scale.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			string t = mText;
			float scale = transform.localScale.x == 0f ? 1f : transform.localScale.x;
			if (lineWidth > 0 && multiLine) t = UIFont.Wrap(t, lineWidth / scale, maxLineCount);
			Vector2 v = UIFont.Printed(t);
			return new Vector2(Math.Max(v.x, 0.01f), Math.Max(v.y, 1f));
		}
	}
}
