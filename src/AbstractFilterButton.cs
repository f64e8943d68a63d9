using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A filter button that is on or off. A click turns it on, or off if AllowsDeactivationOnClick,
/// and then calls OnClicked; every change of state calls OnActivated or OnDeactivated, which apply
/// the filter.
/// </summary>
[RequireComponent(typeof(Button))]
public abstract class AbstractFilterButton : MonoBehaviour
{
	[SerializeField]
	[Tooltip("Whether the button starts on.")]
	private bool _active;

	[Tooltip("Shown while the button is on.")]
	public GameObject activeImage;

	[Tooltip("Shown while the button is off.")]
	public GameObject inactiveImage;

	/// <summary>
	/// If false, a click on the button while it is on leaves it on.
	/// </summary>
	public bool AllowsDeactivationOnClick = true;

	public bool Active
	{
		get { return _active; }
	}

	/// <summary>
	/// A button that starts on applies its filter here.
	/// </summary>
	public virtual void Start()
	{
		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
		RefreshVisualState();
		if (_active)
		{
			OnActivated();
		}
	}

	public void SetActive(bool active)
	{
		if (_active == active)
		{
			return;
		}
		_active = active;
		RefreshVisualState();
		if (_active)
		{
			OnActivated();
		}
		else
		{
			OnDeactivated();
		}
	}

	private void OnButtonClicked()
	{
		if (!_active)
		{
			SetActive(true);
		}
		else if (AllowsDeactivationOnClick)
		{
			SetActive(false);
		}
		OnClicked();
	}

	private void RefreshVisualState()
	{
		activeImage.NullSafeSetActive(_active);
		inactiveImage.NullSafeSetActive(!_active);
	}

	public abstract void OnActivated();

	public abstract void OnDeactivated();

	public abstract void OnClicked();
}
