using System.Collections.Generic;

/// <summary>
/// The target arrows to show: one ArrowData for each character that can be targetted; the others
/// show none.
/// </summary>
public class ShowTargetArrowRequest : EventManagerEvent
{
    private Dictionary<RxGukey, ArrowData> _arrows = new Dictionary<RxGukey, ArrowData>();

    public ShowTargetArrowRequest()
    {
        okToIgnoreJson = true;
    }

    public void addArrowData(Character c, ArrowData data)
    {
        _arrows[c.uniqueID] = data;
    }

    /// <summary>
    /// Null when the character gets no arrow.
    /// </summary>
    public ArrowData arrowTypeForChar(Character c)
    {
        ArrowData data;
        if (c != null && _arrows.TryGetValue(c.uniqueID, out data))
        {
            return data;
        }
        return null;
    }
}
