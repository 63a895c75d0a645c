// Stand-in for TextMesh Pro's TMPro.TMP_Text (the Unity host is not available here); written from this project's callers.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	// Draws nothing; measures text by a fixed rule so that layout code gets coherent sizes.
	public abstract class TMP_Text : Graphic
	{
		public string text { get; set; } = string.Empty;
		public TMP_FontAsset font { get; set; }
		public float fontSize { get; set; } = 36f;
		public float fontSizeMax { get; set; } = 72f;
		public bool enableAutoSizing { get; set; }

		// Each character is fontSize * 0.5 wide and each '\n'-separated line fontSize * 1.2 high; empty text measures (0, 0).
		public Vector2 GetPreferredValues()
		{
			if (string.IsNullOrEmpty(text))
			{
				return Vector2.zero;
			}
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Mathf.Max(longest, line.Length);
			}
			return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize * 1.2f);
		}
	}
}
