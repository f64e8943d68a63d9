using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A currency counter the player can tap to turn between the amount held and the currency's timer
/// face. It starts on the amount each time its HUD is shown.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class CurrencyTimerToggle : MonoBehaviour
{
	public CurrencyTextControl currencyText;

	[Tooltip("Shown while the toggle is on, in place of the amount.")]
	public GameObject timerObject;

	private Toggle _toggle;

	private void Awake()
	{
		_toggle = GetComponent<Toggle>();
		_toggle.onValueChanged.AddListener(OnToggleValueChanged);
	}

	public void SetCurrencyType(CurrencyTextControl.CurrencyTextControlType type)
	{
		currencyText.SetCurrencyType(type);
	}

	/// <summary>
	/// Back to the amount face.
	/// </summary>
	public void OnInitState()
	{
		if (_toggle != null)
		{
			_toggle.isOn = false;
		}
		OnToggleValueChanged(false);
	}

	private void OnToggleValueChanged(bool showTimer)
	{
		currencyText.NullSafeSetActive(!showTimer);
		timerObject.NullSafeSetActive(showTimer);
	}
}
