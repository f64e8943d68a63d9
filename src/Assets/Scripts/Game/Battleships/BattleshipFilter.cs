using System.Collections.Generic;
using Assets.Scripts.Game.Battleships;

/// <summary>
/// Narrows the airship chooser's list, removing in place the airships that do not pass.
/// </summary>
public abstract class BattleshipFilter
{
    public abstract void filter(List<Battleship> battleships);
}
