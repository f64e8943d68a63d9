/*
 * An Image subclass named by sheet and sprite: on Awake it makes itself fully transparent, then
 * requests that sprite via SafeSetSpriteAsync whenever both names are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSheetImage : Image
{
	public string spriteSheet;

	public string spriteName;

	public bool HasSprite()
	{
		return base.GetComponent<Image>().sprite != null;
	}

	public void ReloadSprite()
	{
		if (!(spriteSheet == null) && !(spriteName == null))
		{
			base.GetComponent<Image>().SafeSetSpriteAsync(spriteSheet, spriteName, null);
		}
	}

	private void Awake()
	{
		Image image = base.GetComponent<Image>();
		image.color = new Color(0f, 0f, 0f, 0f);
		ReloadSprite();
	}
}
