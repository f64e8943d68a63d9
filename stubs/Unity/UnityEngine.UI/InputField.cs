// Stand-in of the Unity engine: InputField, the legacy text entry. Setting the text passes each character
// through onValidateInput (or the content type's rule) and invokes onValueChanged. Selecting the field
// (ISelectHandler) focuses it; deselecting it ends the edit and invokes onEndEdit. No keyboard is read.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, ISelectHandler, IDeselectHandler
	{
		public enum ContentType
		{
			Standard,
			Autocorrected,
			IntegerNumber,
			DecimalNumber,
			Alphanumeric,
			Name,
			EmailAddress,
			Password,
			Pin,
			Custom
		}

		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField] string m_Text = "";
		[SerializeField] ContentType m_ContentType = ContentType.Standard;
		[SerializeField] Graphic m_Placeholder;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[NonSerialized] OnValidateInput m_OnValidateInput;
		[NonSerialized] bool m_IsFocused;

		public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public OnValidateInput onValidateInput { get { return m_OnValidateInput; } set { m_OnValidateInput = value; } }
		/// <summary>No keyboard is read, so an edit is never cancelled.</summary>
		public bool wasCanceled { get { return false; } }

		public string text
		{
			get { return m_Text; }
			set
			{
				string v = (value ?? "").Replace("\0", "");
				if (v == m_Text) return;
				Func<string, int, char, char> validate = null;
				if (m_OnValidateInput != null) validate = (t, i, c) => m_OnValidateInput(t, i, c);
				else if (HasContentRule(m_ContentType)) validate = (t, i, c) => ContentRule(m_ContentType, t, i, c);
				m_Text = validate != null ? TextEntry.Filter(v, validate) : v;
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			m_IsFocused = true;
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			if (!m_IsFocused) return;
			m_IsFocused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		static bool HasContentRule(ContentType type)
		{
			return type == ContentType.IntegerNumber || type == ContentType.Pin || type == ContentType.DecimalNumber
				|| type == ContentType.Alphanumeric || type == ContentType.EmailAddress;
		}

		const string EmailSpecials = "!#$%&'*+-/=?^_`{|}~";

		/// <summary>The character the content type lets through at <paramref name="pos"/>, or '\0' to drop it.</summary>
		static char ContentRule(ContentType type, string text, int pos, char ch)
		{
			bool letterOrDigit = (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z');
			switch (type)
			{
				case ContentType.IntegerNumber:
				case ContentType.Pin:
					if (ch >= '0' && ch <= '9') return ch;
					if (ch == '-' && pos == 0 && text.IndexOf('-') < 0) return ch;
					return '\0';
				case ContentType.DecimalNumber:
					if (ch >= '0' && ch <= '9') return ch;
					if (ch == '-' && pos == 0 && text.IndexOf('-') < 0) return ch;
					if (ch == '.' && text.IndexOf('.') < 0) return ch;
					return '\0';
				case ContentType.Alphanumeric:
					return letterOrDigit ? ch : '\0';
				case ContentType.EmailAddress:
					if (letterOrDigit) return ch;
					if (ch == '@') return text.IndexOf('@') < 0 ? ch : '\0';
					if (ch == '.')
					{
						bool afterDot = pos > 0 && text[pos - 1] == '.';
						bool beforeDot = pos < text.Length && text[pos] == '.';
						return afterDot || beforeDot ? '\0' : ch;
					}
					return EmailSpecials.IndexOf(ch) >= 0 ? ch : '\0';
				default:
					return ch;
			}
		}
	}

	/// <summary>Shared by the text entries: builds a text a character at a time through a validator, as typing would.</summary>
	static class TextEntry
	{
		internal static string Filter(string value, Func<string, int, char, char> validate)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in value)
			{
				char accepted = validate(sb.ToString(), sb.Length, c);
				if (accepted != '\0') sb.Append(accepted);
			}
			return sb.ToString();
		}
	}
}
