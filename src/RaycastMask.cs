// Attach to an object with an Image component, with your sprite applied
// Works with 9-sliced sprites
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Filters UI raycasts by the sprite's alpha: a hit counts only where the texel under the point has
/// alpha above zero.
/// </summary>
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
{
	private Image _image;
	private Sprite _sprite;

	// Use this for initialization
	void Start ()
	{
		_image = GetComponent<Image>();
	}

	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera)
	{
		_sprite = _image.sprite;

		RectTransform r = transform as RectTransform;

		Vector2 localPos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, sp, eventCamera, out localPos);

		// Shifts the local point so that its origin is the rect's bottom-left corner; for example,
		// with pivot 0.5, width 200 and local x of -100, the result is 0.
		Vector2 pivotPos = new Vector2 (localPos.x + r.pivot.x * r.rect.width, localPos.y + r.pivot.y * r.rect.height);

		Rect spriteRect = _sprite.textureRect;
		Rect rect = r.rect;

		int x = 0, y = 0;

		switch (_image.type)
		{
		case Image.Type.Sliced:
		{
			Vector4 borders = _sprite.border;

			// Convert to texture space
			if (pivotPos.x < borders.x)
			{
				x = Mathf.FloorToInt(spriteRect.x + pivotPos.x);
			}
			else if (pivotPos.x > rect.width - borders.z)
			{
				x = Mathf.FloorToInt(spriteRect.x + spriteRect.width - (rect.width - pivotPos.x));
			}
			else
			{
				// The stretched middle band maps linearly onto the sprite's middle band, while the
				// border bands above map one to one. For example, rect width 300, sprite width 100
				// and borders of 10: an x of 155 gives 10 + (145/280)·80, which floors to 51.
				x = Mathf.FloorToInt(spriteRect.x + borders.x + ((pivotPos.x - borders.x) / (rect.width - borders.x - borders.z)) * (spriteRect.width - borders.x - borders.z));
			}

			if (pivotPos.y < borders.y)
			{
				y = Mathf.FloorToInt(spriteRect.y + pivotPos.y);
			}
			else if (pivotPos.y > rect.height - borders.w)
			{
				y = Mathf.FloorToInt(spriteRect.y + spriteRect.height - (rect.height - pivotPos.y));
			}
			else
			{
				y = Mathf.FloorToInt(spriteRect.y + borders.y + ((pivotPos.y - borders.y) / (rect.height - borders.y - borders.w)) * (spriteRect.height - borders.y - borders.w));
			}

			break;
		}
		case Image.Type.Simple:
		default:
			// Convert to texture space
			x = Mathf.FloorToInt(spriteRect.x + spriteRect.width * (pivotPos.x / rect.width));
			y = Mathf.FloorToInt(spriteRect.y + spriteRect.height * (pivotPos.y / rect.height));

			break;
		}

		try
		{
			Color color = _sprite.texture.GetPixel(x, y);
			return (color.a > 0.0f);
		}
		catch (UnityException e)
		{
			Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
			Debug.LogError(e);
			Destroy(this);

			return false;
		}
	}
}
