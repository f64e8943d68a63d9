using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// A scroll content cell that handles a scroll of selectable emblems
/// </summary>
public class ChooseEmblemContentCell : ScrollViewContentCell
{
    public Image checkmark;
    public Image emblemImage;
    public Image selectedFrame;

    private string _emblemID;

    /// <summary>
    /// Sets the emblem shown in this cell
    /// </summary>
    public void SetEmblemID(string emblemID, bool guildEmblem)
    {
        _emblemID = emblemID;
        // Guild emblems come from the guild-icons bundle and player emblems from atlas-avatars;
        // the path is built for the same kind.
        emblemImage.SafeSetSpriteAsync(guildEmblem ? "guild-icons" : "atlas-avatars", GameDataManager.emblemIDToPath(emblemID, guildEmblem));
    }

    public string GetEmblemID()
    {
        return _emblemID;
    }

    public void SetSelected(bool selected)
    {
        checkmark.gameObject.NullSafeSetActive(selected);
        // The checkmark and the frame are toggled together, so both always show the same state.
        selectedFrame.NullSafeSetActive(selected);
    }
}
