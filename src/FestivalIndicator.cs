/*
 * Shows a festival item icon and passes clicks to an optional callback; the sprite is requested
 * again only when the icon name changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FestivalIndicator : MonoBehaviour
{
	[SerializeField]
	private Image widget;

	private System.Action _onClick;

	private string _loadedIcon;

	public void Init(string icon, System.Action onClick = null)
	{
		if (icon != _loadedIcon)
		{
			widget.SafeSetSpriteAsync("atlas-items", icon, null);
			_loadedIcon = icon;
		}
		_onClick = onClick;
	}

	public void OnClick()
	{
		_onClick.SafeInvoke();
	}
}
