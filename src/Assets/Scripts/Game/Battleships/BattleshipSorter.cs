using System.Collections.Generic;

namespace Assets.Scripts.Game.Battleships
{
    /// <summary>
    /// The airship counterparts of the character sorters, for the airship chooser. Direction 1
    /// gives each sorter's natural order, and -1 reverses every key, including the tie-breaks.
    /// </summary>
    public abstract class BattleshipSorter : IComparer<Battleship>
    {
        public int Direction = 1;

        public abstract int Compare(Battleship x, Battleship y);
    }

    public class SortByStars : BattleshipSorter
    {
        /// <summary>
        /// Order: stars and level descending, ascended first, name ascending, then id text as the
        /// final tie-break.
        /// </summary>
        public override int Compare(Battleship x, Battleship y)
        {
            if (x.Stars != y.Stars)
            {
                return Direction * y.Stars.CompareTo(x.Stars);
            }
            else if (x.Level != y.Level)
            {
                return Direction * y.Level.CompareTo(x.Level);
            }
            else if (x.IsAscended != y.IsAscended)
            {
                return Direction * y.IsAscended.CompareTo(x.IsAscended);
            }
            else if (x.BaseXMLName != y.BaseXMLName)
            {
                return Direction * x.BaseXMLName.CompareTo(y.BaseXMLName);
            }

            return Direction * x.uniqueID.ToString().CompareTo(y.uniqueID.ToString());
        }
    }

    public class SortByLevel : BattleshipSorter
    {
        /// <summary>
        /// Same keys as the star sort, but level is checked before stars.
        /// </summary>
        public override int Compare(Battleship x, Battleship y)
        {
            if (x.Level != y.Level)
            {
                return Direction * y.Level.CompareTo(x.Level);
            }
            else if (x.Stars != y.Stars)
            {
                return Direction * y.Stars.CompareTo(x.Stars);
            }
            else if (x.IsAscended != y.IsAscended)
            {
                return Direction * y.IsAscended.CompareTo(x.IsAscended);
            }
            else if (x.BaseXMLName != y.BaseXMLName)
            {
                return Direction * x.BaseXMLName.CompareTo(y.BaseXMLName);
            }

            return Direction * x.uniqueID.ToString().CompareTo(y.uniqueID.ToString());
        }
    }

    public class SortByFactor : BattleshipSorter
    {
        /// <summary>
        /// Groups by element in enum declaration order, then follows the star sort's keys within
        /// each element.
        /// </summary>
        public override int Compare(Battleship x, Battleship y)
        {
            if (x.Element != y.Element)
            {
                return Direction * x.Element.CompareTo(y.Element);
            }

            return new SortByStars { Direction = Direction }.Compare(x, y);
        }
    }

    /// <summary>
    /// Groups airships by type, then copies of the same airship by name, best first.
    /// </summary>
    public class SortByBattleship : BattleshipSorter
    {
        public override int Compare(Battleship x, Battleship y)
        {
            if (x.shipType != y.shipType)
            {
                return Direction * x.shipType.CompareTo(y.shipType);
            }
            else if (x.BaseXMLName != y.BaseXMLName)
            {
                return Direction * x.BaseXMLName.CompareTo(y.BaseXMLName);
            }

            return new SortByStars { Direction = Direction }.Compare(x, y);
        }
    }
}
