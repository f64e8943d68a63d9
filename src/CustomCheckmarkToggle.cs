using UnityEngine;

/// <summary>
/// A checkmark drawn with the screen's own art: the checked object shows when the state is on, the
/// unchecked one when it is off.
/// </summary>
public class CustomCheckmarkToggle : MonoBehaviour
{
	public GameObject checkedObject;
	public GameObject uncheckedObject;

	public void SetState(bool isChecked)
	{
		checkedObject.NullSafeSetActive(isChecked);
		uncheckedObject.NullSafeSetActive(!isChecked);
	}
}
