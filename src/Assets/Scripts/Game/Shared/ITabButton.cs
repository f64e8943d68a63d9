using UnityEngine;

namespace Assets.Scripts.Game.Shared
{
	/// <summary>
	/// A tab of a TabButtonGroup, as the group's onSelected listeners receive it.
	/// </summary>
	public interface ITabButton
	{
		GameObject GetGameObject();
	}
}
