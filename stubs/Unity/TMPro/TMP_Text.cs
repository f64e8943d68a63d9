// Stand-in of the Unity engine: TextMesh Pro's texts (TMP_Text, TextMeshProUGUI for the UI, TextMeshPro in
// the scene). The text is kept, not drawn. No font is loaded, so sizes come from a plain measure: rich text
// tags take no room, each character is half the font size wide and each line is the font size tall; the
// text info wraps lines at the rectangle's width.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft = 257,
		Top = 258,
		TopRight = 260,
		Left = 513,
		Center = 514,
		Right = 516,
		BottomLeft = 1025,
		Bottom = 1026,
		BottomRight = 1028
	}

	public struct TMP_LineInfo
	{
		public float lineHeight;
	}

	/// <summary>The laid-out text: its lines.</summary>
	public class TMP_TextInfo
	{
		public int lineCount;
		public TMP_LineInfo[] lineInfo = new TMP_LineInfo[1];
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		/// <summary>Width of a character, as a share of the font size (no font is loaded).</summary>
		const float CharacterAdvance = 0.5f;

		[SerializeField] string m_text = "";
		[SerializeField] float m_fontSize = 36f;
		[SerializeField] TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
		[NonSerialized] TMP_TextInfo m_textInfo;
		[NonSerialized] string m_infoText;
		[NonSerialized] float m_infoFontSize;
		[NonSerialized] float m_infoWidth;

		public virtual string text { get { return m_text; } set { m_text = value; } }
		public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
		public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }

		/// <summary>The alpha of the text's color.</summary>
		public float alpha
		{
			get { return color.a; }
			set
			{
				Color c = color;
				c.a = value;
				color = c;
			}
		}

		public void SetText(string text) { this.text = text; }

		/// <summary>The lines of the text as laid out in the rectangle's width.</summary>
		public TMP_TextInfo textInfo
		{
			get
			{
				string t = m_text ?? "";
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				if (m_textInfo == null || m_infoText != t || m_infoFontSize != m_fontSize || m_infoWidth != width)
				{
					List<string> lines = Lines(t, width);
					TMP_TextInfo info = new TMP_TextInfo();
					info.lineCount = lines.Count;
					info.lineInfo = new TMP_LineInfo[Math.Max(1, lines.Count)];
					for (int i = 0; i < lines.Count; i++) info.lineInfo[i].lineHeight = m_fontSize;
					m_textInfo = info;
					m_infoText = t;
					m_infoFontSize = m_fontSize;
					m_infoWidth = width;
				}
				return m_textInfo;
			}
		}

		/// <summary>The size the text needs on one line a paragraph: (widest paragraph, paragraphs × line height).</summary>
		public Vector2 GetPreferredValues()
		{
			List<string> lines = Lines(m_text ?? "", 0f);
			float widest = 0f;
			foreach (string line in lines) widest = Math.Max(widest, line.Length * CharacterAdvance * m_fontSize);
			return new Vector2(widest, lines.Count * m_fontSize);
		}

		/// <summary>The visible text without its rich text tags, a &lt;br&gt; being a line break.</summary>
		static string Visible(string text)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '<')
				{
					int close = text.IndexOf('>', i + 1);
					if (close > i + 1)
					{
						string tag = text.Substring(i + 1, close - i - 1).Trim().ToLowerInvariant();
						if (tag == "br" || tag == "br/") sb.Append('\n');
						i = close;
						continue;
					}
				}
				sb.Append(text[i]);
			}
			return sb.ToString();
		}

		/// <summary>Splits the visible text into lines, wrapping at word breaks within <paramref name="width"/> (when above 0).</summary>
		List<string> Lines(string text, float width)
		{
			List<string> lines = new List<string>();
			if (text.Length == 0) return lines;
			float advance = CharacterAdvance * m_fontSize;
			int perLine = width > 0f && advance > 0f ? Math.Max(1, (int)(width / advance)) : int.MaxValue;
			foreach (string paragraph in Visible(text).Replace("\r", "").Split('\n'))
			{
				string rest = paragraph;
				while (rest.Length > perLine)
				{
					int cut = rest.LastIndexOf(' ', perLine);
					if (cut <= 0) cut = perLine;
					lines.Add(rest.Substring(0, cut));
					rest = rest.Substring(cut).TrimStart(' ');
				}
				lines.Add(rest);
			}
			return lines;
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMeshPro : TMP_Text
	{
	}
}
