using UnityEngine;

/// <summary>
/// Sits on the root of a stage's scenery; cameraAnimation is the stage camera's fly-in, stopped
/// while the stage loads and played when the heroes run in.
/// </summary>
public class CombatEnvironment : MonoBehaviour
{
	public Animation cameraAnimation;
}
