using TMPro;
using UnityEngine;

/// <summary>
/// Shown in battle while an ability is used: who uses it and the ability's name.
/// </summary>
public class AbilityUsePanel : MonoBehaviour
{
	public CharacterPortraitContainer characterPortrait;
	public TextMeshProUGUI abilityNameText;
}
