using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The controls shown over a battle that plays itself. Its quit button is what the visualizer
/// presses when it has to leave the battle.
/// </summary>
public class AutoplayHUD : MonoBehaviour
{
	public Button quitButton;
}
