using UnityEngine;

/// <summary>
/// A button of the combat test scene: it plays anim ("ability1".."ability9", "damage10", ...) on the
/// focused character of its team's side.
/// </summary>
public class AnimTestButton : MonoBehaviour
{
	public string anim;
	public Team.TeamType team;
}
