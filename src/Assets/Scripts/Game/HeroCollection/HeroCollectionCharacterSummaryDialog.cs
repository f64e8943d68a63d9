using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The summary of a hero of the hero collection, built from its collection entry rather than
/// from a hero the player owns. Opened from an element's list, its arrows step through that
/// element's heroes.
/// </summary>
public class HeroCollectionCharacterSummaryDialog : CharacterSummaryDialog
{
	public Button previousButton;
	public Button nextButton;

	private List<GameDataManager.HeroCollectionTemplate> _templates = new List<GameDataManager.HeroCollectionTemplate>();
	private int _index;
	private bool _ascended;

	private void Start()
	{
		if (previousButton.NonNull())
		{
			previousButton.onClick.AddListener(() => StepCharacter(-1));
		}
		if (nextButton.NonNull())
		{
			nextButton.onClick.AddListener(() => StepCharacter(1));
		}
	}

	/// <summary>
	/// The list SetCharacter's index counts in.
	/// </summary>
	public void SetElement(Character.Element element)
	{
		_templates = GameDataManager.heroCollectionTemplates[element];
	}

	public void SetCharacter(int index, bool ascended, bool hideNavigation)
	{
		_index = index;
		SetCharacterFromTemplate(_templates[index], ascended, hideNavigation);
	}

	/// <summary>
	/// ascended shows the ascended form where the hero has one.
	/// </summary>
	public void SetCharacterFromTemplate(GameDataManager.HeroCollectionTemplate template, bool ascended, bool hideNavigation)
	{
		_ascended = ascended;
		previousButton.NullSafeSetActive(!hideNavigation);
		nextButton.NullSafeSetActive(!hideNavigation);

		bool showAscended = ascended && !template.ascendedXMLName.IsNullOrEmpty();
		SetCharacter(Character.factoryBaseCharacter(template.xmlName, template.natStars, 0, showAscended, 1, false));
	}

	/// <summary>
	/// Moves to the previous or next hero of the element, wrapping round at the ends.
	/// </summary>
	private void StepCharacter(int step)
	{
		if (_templates.Count == 0)
		{
			return;
		}
		int index = (_index + step + _templates.Count) % _templates.Count;
		SetCharacter(index, _ascended, false);
	}
}
