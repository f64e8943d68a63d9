// Stand-in of the Unity engine: Dropdown. It keeps its options and the chosen index; setting the index
// clamps it to the options and invokes onValueChanged. No list is shown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;
			[SerializeField] Sprite m_Image;

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				m_Text = text;
			}

			public OptionData(Sprite image)
			{
				m_Image = image;
			}

			public OptionData(string text, Sprite image)
			{
				m_Text = text;
				m_Image = image;
			}

			public string text { get { return m_Text; } set { m_Text = value; } }
			public Sprite image { get { return m_Image; } set { m_Image = value; } }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

		public List<OptionData> options { get { return m_Options; } set { m_Options = value ?? new List<OptionData>(); } }
		public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		/// <summary>The chosen option's index. Setting it (with options present) clamps it and invokes onValueChanged unless unchanged.</summary>
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || m_Options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); }

		public void AddOptions(List<string> options)
		{
			foreach (string text in options) m_Options.Add(new OptionData(text));
		}

		public void ClearOptions()
		{
			m_Options.Clear();
			m_Value = 0;
		}
	}
}
