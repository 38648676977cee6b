/*
 * Measures how large a UILabel's text prints, wrapping multi-line text to the label's width first
 * and capping the width at lineWidth.
 */
using UnityEngine;

/// <summary>
/// Blackjack game util.
/// </summary>
public class CASGameUtil
{
    // Get the printed size of the given label.
    public static Vector2 GetLabelPrintedSize(UILabel l)
    {
        if (l.font == null)
            return Vector2.zero;
        
        string modifiedtext = l.text;
        if (l.multiLine && l.lineWidth > 0)
        {
            // The width is divided by the x scale to get the unscaled width that the font wraps
            // against.
            modifiedtext = l.font.WrapText(l.text, l.lineWidth / l.transform.localScale.x, l.maxLineCount, l.supportEncoding, l.symbolStyle);
        }
        
        Vector2 s = l.font.CalculatePrintedSize(modifiedtext,
            l.supportEncoding, l.symbolStyle);
        
        Vector2 v = s * (float)l.font.size;
        
        if (l.lineWidth > 0 && v.x > l.lineWidth)
            v.x = l.lineWidth;
        
        return v;
    }
}
