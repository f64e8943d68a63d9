using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the difficulty (floor) of a temple or co-op dungeon, from 1 to the number of floors, with
/// less and more buttons. Only floors up to the highest playable one can be chosen to play; a
/// floor already defeated shows as cleared. The confirm button plays the chosen floor.
/// </summary>
public class BaseTempleDifficultySelector : MonoBehaviour
{
	public Button decreaseButton;
	public Button increaseButton;
	public Button confirmButton;
	public TextMeshProUGUI difficultyText;

	[Tooltip("Shown while the chosen floor has been defeated before.")]
	public GameObject clearedIndicator;

	/// <summary>
	/// 1-based.
	/// </summary>
	[HideInInspector]
	public int _currentDifficulty = 1;

	[HideInInspector]
	public bool validDifficultySelected;

	private int _highestPlayable;
	private int _highestDefeated;
	private int _floorCount;
	private Action<bool> _onDifficultyChanged;

	private void Awake()
	{
		if (decreaseButton.NonNull())
		{
			decreaseButton.onClick.AddListener(() => SetDifficulty(_currentDifficulty - 1));
		}
		if (increaseButton.NonNull())
		{
			increaseButton.onClick.AddListener(() => SetDifficulty(_currentDifficulty + 1));
		}
	}

	/// <summary>
	/// The counts are 1-based: highestPlayable floors may be played, highestDefeated have been
	/// beaten, floorsAttempted have been tried. The selection starts on the last floor tried.
	/// onConfirm runs when the confirm button is pressed; onDifficultyChanged gets whether the new
	/// choice can be played.
	/// </summary>
	public void Init(int highestPlayable, int floorsAttempted, int floorCount, Action onConfirm, Action<bool> onDifficultyChanged, int highestDefeated)
	{
		_highestPlayable = highestPlayable;
		_highestDefeated = highestDefeated;
		_floorCount = floorCount;
		_onDifficultyChanged = onDifficultyChanged;

		this.NullSafeSetActive(true);
		if (confirmButton.NonNull())
		{
			confirmButton.onClick.RemoveAllListeners();
			confirmButton.onClick.AddListener(() => onConfirm());
		}

		SetDifficulty(Mathf.Clamp(floorsAttempted, 1, Mathf.Max(1, highestPlayable)));
	}

	/// <summary>
	/// No floor can be chosen: the selector is hidden.
	/// </summary>
	public void DisableEntirely()
	{
		validDifficultySelected = false;
		this.NullSafeSetActive(false);
	}

	private void SetDifficulty(int difficulty)
	{
		_currentDifficulty = Mathf.Clamp(difficulty, 1, Mathf.Max(1, _floorCount));
		validDifficultySelected = _currentDifficulty <= _highestPlayable;

		difficultyText.NullSafeSetText(_currentDifficulty.ToString());
		clearedIndicator.NullSafeSetActive(_currentDifficulty <= _highestDefeated);
		if (decreaseButton.NonNull())
		{
			decreaseButton.interactable = _currentDifficulty > 1;
		}
		if (increaseButton.NonNull())
		{
			increaseButton.interactable = _currentDifficulty < _floorCount;
		}
		if (confirmButton.NonNull())
		{
			confirmButton.interactable = validDifficultySelected;
		}

		if (_onDifficultyChanged != null)
		{
			_onDifficultyChanged(validDifficultySelected);
		}
	}
}
