// Stand-in for the NGUI 2.x widgets (UIWidget, UISprite, UIFilledSprite, UILabel, UIFont): keeps colour, fill and text; no drawing.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
}

public class UISprite : UIWidget { }

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	/// <summary>Filled part, 0 to 1.</summary>
	public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";

	/// <summary>Every label has a font to measure with unless the host sets another.</summary>
	public UIFont font { get; set; } = new UIFont();
}

/// <summary>A font with a fixed advance per character: printed sizes are in lines (height 1 a line).</summary>
public class UIFont
{
	public enum SymbolStyle { Uncolored }

	const float CharWidth = 0.5f;

	/// <summary>Width of the longest line times the fixed character width, by the number of lines; with encoding, [rrggbb] and [-] colour codes take no room.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", "");
		int longest = 0;
		string[] lines = text.Split('\n');
		foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
		return new Vector2(longest * CharWidth, lines.Length);
	}
}
