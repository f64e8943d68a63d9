// Stand-in of the Unity engine: Slider. Its value stays between minValue and maxValue; a change of value
// invokes onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		/// <summary>Changing a bound clamps the value again (which may invoke onValueChanged).</summary>
		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				if (m_MinValue == value) return;
				m_MinValue = value;
				Set(m_Value);
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				if (m_MaxValue == value) return;
				m_MaxValue = value;
				Set(m_Value);
			}
		}

		public virtual float value { get { return m_Value; } set { Set(value); } }

		/// <summary>The value as a fraction of the way from minValue to maxValue.</summary>
		public float normalizedValue
		{
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}

		void Set(float input)
		{
			float clamped = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == clamped) return;
			m_Value = clamped;
			m_OnValueChanged.Invoke(clamped);
		}
	}
}
