// Stand-in of the Unity engine: sprite atlases. An atlas is a blank asset (the art is missing): it gives a
// blank sprite for any name asked.
using System;

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		/// <summary>A blank sprite named <paramref name="name"/>.</summary>
		public Sprite GetSprite(string name)
		{
			Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}
	}

	public static class SpriteAtlasManager
	{
		/// <summary>Raised when a sprite needs an atlas that is not loaded: never here, as nothing refers to atlases.</summary>
		public static event Action<string, Action<SpriteAtlas>> atlasRequested;
	}
}
