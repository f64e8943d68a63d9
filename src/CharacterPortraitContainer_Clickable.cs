using UnityEngine;

/// <summary>
/// A portrait that answers a long press by showing the hero's summary, once the screen holding it
/// is ready for input.
/// </summary>
public class CharacterPortraitContainer_Clickable : CharacterPortraitContainer
{
	[Tooltip("If false, a long press does nothing.")]
	public bool longPressEnabled = true;

	/// <summary>
	/// True once Awake has run. A portrait set up before it wakes leaves its controls to Awake,
	/// which would hide them again.
	/// </summary>
	[HideInInspector]
	public bool ready;

	public override void Awake()
	{
		base.Awake();
		gameObject.AddMissingComponent<LongPressEventTrigger>().onLongPress.AddListener(OnLongPress);
		ready = true;
	}

	protected virtual void OnLongPress()
	{
		if (!longPressEnabled || character == null)
		{
			return;
		}
		PresentCharacterSummaryDialogForCharacter(character);
	}
}
