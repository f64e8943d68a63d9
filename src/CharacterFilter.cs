using System.Collections.Generic;

/// <summary>
/// Narrows a list of heroes for a chooser, removing in place the heroes that do not pass.
/// headerText is what the chooser shows above a list narrowed by this filter.
/// </summary>
public abstract class CharacterFilter
{
    public string headerText = string.Empty;

    public virtual void filter(List<Character> characters)
    {
    }
}
