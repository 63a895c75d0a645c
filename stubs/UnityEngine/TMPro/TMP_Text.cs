// Stand-in for TextMesh Pro's TMPro.TMP_Text (the Unity host is not available here); written from this project's callers.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	/// <summary>
	/// Text drawn with a font asset. The stand-in draws nothing; it measures the text with a fixed rule so that
	/// layout code has coherent sizes: every character is <c>fontSize * 0.5</c> wide and every line
	/// <c>fontSize * 1.2</c> high. Lines are separated by '\n'; the width is that of the longest line.
	/// Empty (or null) text measures (0, 0).
	/// </summary>
	public abstract class TMP_Text : Graphic
	{
		/// <summary>Width of one character, as a fraction of the font size.</summary>
		public const float kCharacterWidthPerFontSize = 0.5f;

		/// <summary>Height of one line, as a fraction of the font size.</summary>
		public const float kLineHeightPerFontSize = 1.2f;

		[SerializeField]
		protected string m_text = string.Empty;
		[SerializeField]
		protected TMP_FontAsset m_fontAsset;
		[SerializeField]
		protected float m_fontSize = 36f;
		[SerializeField]
		protected float m_fontSizeMin = 18f;
		[SerializeField]
		protected float m_fontSizeMax = 72f;
		[SerializeField]
		protected bool m_enableAutoSizing;

		/// <summary>The text shown.</summary>
		public virtual string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		/// <summary>The font asset the text is drawn with.</summary>
		public TMP_FontAsset font
		{
			get { return m_fontAsset; }
			set { m_fontAsset = value; }
		}

		/// <summary>The point size (36 by default).</summary>
		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		/// <summary>The smallest size auto-sizing may use (18 by default).</summary>
		public float fontSizeMin
		{
			get { return m_fontSizeMin; }
			set { m_fontSizeMin = value; }
		}

		/// <summary>The largest size auto-sizing may use (72 by default).</summary>
		public float fontSizeMax
		{
			get { return m_fontSizeMax; }
			set { m_fontSizeMax = value; }
		}

		/// <summary>Whether the size is chosen between fontSizeMin and fontSizeMax to fit the rect (recorded only).</summary>
		public bool enableAutoSizing
		{
			get { return m_enableAutoSizing; }
			set { m_enableAutoSizing = value; }
		}

		/// <summary>The width the current text needs (see the class summary for the rule).</summary>
		public virtual float preferredWidth
		{
			get { return GetPreferredValues(m_text).x; }
		}

		/// <summary>The height the current text needs (see the class summary for the rule).</summary>
		public virtual float preferredHeight
		{
			get { return GetPreferredValues(m_text).y; }
		}

		/// <summary>The size the current text needs at the current font size.</summary>
		public Vector2 GetPreferredValues()
		{
			return GetPreferredValues(m_text);
		}

		/// <summary>The size <paramref name="text"/> would need at the current font size.</summary>
		public Vector2 GetPreferredValues(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return Vector2.zero;
			}

			string[] lines = text.Split('\n');
			int longest = 0;
			for (int i = 0; i < lines.Length; i++)
			{
				int length = lines[i].TrimEnd('\r').Length;
				if (length > longest)
				{
					longest = length;
				}
			}

			return new Vector2(
				longest * m_fontSize * kCharacterWidthPerFontSize,
				lines.Length * m_fontSize * kLineHeightPerFontSize);
		}
	}
}
