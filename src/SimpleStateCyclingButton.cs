using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that steps through its states, one object shown per state: each click moves to the
/// next state and wraps after the last. Its owner can also set the state outright.
/// </summary>
[RequireComponent(typeof(Button))]
public class SimpleStateCyclingButton : MonoBehaviour
{
	[Tooltip("One object per state; only the current state's object is shown.")]
	public List<GameObject> stateObjects = new List<GameObject>();

	private int _currentState;

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnClicked);
		SetToState(_currentState);
	}

	private void OnClicked()
	{
		if (stateObjects.Count > 0)
		{
			SetToState((_currentState + 1) % stateObjects.Count);
		}
	}

	public void SetToState(int state)
	{
		_currentState = state;
		for (int i = 0; i < stateObjects.Count; i++)
		{
			stateObjects[i].NullSafeSetActive(i == state);
		}
	}
}
