using TMPro;
using UnityEngine;

/// <summary>
/// A badge with a count (friend requests, completed quests, new offers...): each subclass says
/// what it counts, and Configure shows the badge with that count, or hides it at zero.
/// </summary>
public abstract class CountControl : MonoBehaviour
{
	[Tooltip("Shown while the count is above zero.")]
	public GameObject countBadge;

	public TextMeshProUGUI countText;

	public abstract int GetCount();

	/// <summary>
	/// A subclass with its own Start calls Configure itself once it is set up.
	/// </summary>
	private void Start()
	{
		Configure();
	}

	protected void Configure()
	{
		int count = GetCount();
		countBadge.NullSafeSetActive(count > 0);
		if (countText != null)
		{
			countText.text = count.ToString();
		}
	}
}
