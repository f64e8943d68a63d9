// Stand-in of the Unity engine: TextMesh Pro's input field. It keeps its text; selecting it
// (ISelectHandler) focuses it, and deselecting it or DeactivateInputField ends the edit and invokes
// onEndEdit. No keyboard is read, so an edit is never canceled and onValidateInput is not called.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable, ISelectHandler, IDeselectHandler
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[SerializeField] string m_Text = "";
		[SerializeField] Graphic m_Placeholder;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[NonSerialized] OnValidateInput m_OnValidateInput;
		[NonSerialized] bool m_IsFocused;
		[NonSerialized] bool m_WasCanceled;

		public string text { get { return m_Text; } set { m_Text = (value ?? "").Replace("\0", ""); } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnValidateInput onValidateInput { get { return m_OnValidateInput; } set { m_OnValidateInput = value; } }
		public bool isFocused { get { return m_IsFocused; } }
		public bool wasCanceled { get { return m_WasCanceled; } }

		public virtual void OnSelect(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			m_IsFocused = true;
			m_WasCanceled = false;
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
		}

		/// <summary>Ends the edit (if the field was focused) and invokes onEndEdit with the text.</summary>
		public void DeactivateInputField()
		{
			if (!m_IsFocused) return;
			m_IsFocused = false;
			m_OnEndEdit.Invoke(m_Text);
		}
	}
}
