using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Game.Battleships;

/// <summary>
/// An airship's portrait: the airship it shows and the leader skill and busy markers that the
/// choosers switch on and off.
/// </summary>
public class BattleshipPortraitContainer : MonoBehaviour
{
	public Image leaderSkillIndicatorImage;
	public Image busyImage;

	protected Battleship _battleship;

	/// <summary>
	/// The markers start hidden; the choosers show the ones that apply.
	/// </summary>
	public virtual void Awake()
	{
		leaderSkillIndicatorImage.NullSafeSetActive(false);
		busyImage.NullSafeSetActive(false);
	}

	public virtual void setBattleship(Battleship battleship)
	{
		_battleship = battleship;
	}

	public Battleship Battleship()
	{
		return _battleship;
	}
}
