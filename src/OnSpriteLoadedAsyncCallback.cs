using UnityEngine.UI;

/// <summary>
/// Called once a sprite loaded asynchronously has been put on its target image.
/// </summary>
public delegate void OnSpriteLoadedAsyncCallback(Image target);
