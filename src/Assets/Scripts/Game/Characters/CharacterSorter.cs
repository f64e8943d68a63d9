/*
 * Orders Character lists for sorting. Each subclass compares a fixed sequence of keys and moves to
 * the next key only on a tie. Most numeric keys compare y against x, so with Direction at 1 higher
 * values come first, while names, elements and the final unique-ID key ascend. Every result is
 * multiplied by Direction, so -1 reverses the whole order, tie-breakers included.
 */
using Matrix;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Characters
{
    public abstract class CharacterSorter : IComparer<Character>
    {
        /// <summary>
        /// Multiplier applied to every comparison result: 1 keeps each subclass's natural order and
        /// -1 flips it. The parameterless subclasses leave it at 1 unless a caller assigns the
        /// field.
        /// </summary>
        public int Direction = 1;

        public CharacterSorter()
        {

        }

        public CharacterSorter(int dir)
        {
            Direction = dir;
        }

        public abstract int Compare(Character x, Character y);
    }

    public class SortByStars : CharacterSorter
    {
        public SortByStars()
        {

        }

        public override int Compare(Character x, Character y)
        {
            if (x.rank != y.rank)
            {
                // Arguments are swapped to get descending order. With x rank 3 and y rank 2, this
                // is 2.CompareTo(3) = -1, so x sorts first; with Direction -1 the result becomes
                // 1.
                return Direction * y.rank.CompareTo(x.rank);
            }

            if (x.stars != y.stars)
            {
                return Direction * y.stars.CompareTo(x.stars);
            }
            else if (x.level != y.level)
            {
                return Direction * y.level.CompareTo(x.level);
            }
            else if (x.isCombatHero != y.isCombatHero)
            {
                // Not swapped, unlike the numeric keys: false orders before true, so characters
                // whose isCombatHero is false come first.
                return Direction * x.isCombatHero.CompareTo(y.isCombatHero);
            }
            else if (x.isAscended != y.isAscended)
            {
                // Swapped, so ascended characters come before non-ascended ones.
                return Direction * y.isAscended.CompareTo(x.isAscended);
            }
            else if (x.xmlName != y.xmlName)
            {
                return Direction * x.xmlName.CompareTo(y.xmlName);
            }

            // The IDs are compared as text, so the order follows the characters of their string
            // forms rather than any numeric value; it only decides between characters equal in
            // every earlier key.
            return Direction * x.uniqueID.ToString().CompareTo(y.uniqueID.ToString());
        }
    }

    public class SortByLevel : CharacterSorter
    {
        public SortByLevel()
        {
        }

        public override int Compare(Character x, Character y)
        {
            if (x.level != y.level)
            {
                // Level leads here; rank, stars and the remaining keys only break ties between
                // equal levels.
                return Direction * y.level.CompareTo(x.level);
            }
            else if (x.rank != y.rank)
            {
                return Direction * y.rank.CompareTo(x.rank);
            }
            else if (x.stars != y.stars)
            {
                return Direction * y.stars.CompareTo(x.stars);
            }
            else if (x.isCombatHero != y.isCombatHero)
            {
                return Direction * x.isCombatHero.CompareTo(y.isCombatHero);
            }
            else if (x.isAscended != y.isAscended)
            {
                return Direction * y.isAscended.CompareTo(x.isAscended);
            }
            else if (x.xmlName != y.xmlName)
            {
                return Direction * x.xmlName.CompareTo(y.xmlName);
            }

            return Direction * x.uniqueID.ToString().CompareTo(y.uniqueID.ToString());
        }
    }

    public class SortByFactor : CharacterSorter
    {
        public SortByFactor()
        {
        }

        public override int Compare(Character x, Character y)
        {
            if (x.element != y.element)
            {
                // Element ascends by its own CompareTo ahead of the same rank-first chain that
                // SortByStars uses.
                return Direction * x.element.CompareTo(y.element);
            }
            else if (x.rank != y.rank)
            {
                return Direction * y.rank.CompareTo(x.rank);
            }
            else if (x.stars != y.stars)
            {
                return Direction * y.stars.CompareTo(x.stars);
            }
            else if (x.level != y.level)
            {
                return Direction * y.level.CompareTo(x.level);
            }
            else if (x.isCombatHero != y.isCombatHero)
            {
                return Direction * x.isCombatHero.CompareTo(y.isCombatHero);
            }
            else if (x.isAscended != y.isAscended)
            {
                return Direction * y.isAscended.CompareTo(x.isAscended);
            }
            else if (x.xmlName != y.xmlName)
            {
                return Direction * x.xmlName.CompareTo(y.xmlName);
            }

            return Direction * x.uniqueID.ToString().CompareTo(y.uniqueID.ToString());
        }
    }

    public class SortByHero : CharacterSorter
    {
        public SortByHero()
        {
        }

        public override int Compare(Character x, Character y)
        {
            if (x.xmlName != y.xmlName)
            {
                // Name leads; unlike the other sorters, this one has no isCombatHero key and
                // checks element, ascending, just before the ID.
                return Direction * x.xmlName.CompareTo(y.xmlName);
            }
            else if (x.rank != y.rank)
            {
                return Direction * y.rank.CompareTo(x.rank);
            }
            else if (x.stars != y.stars)
            {
                return Direction * y.stars.CompareTo(x.stars);
            }
            else if (x.level != y.level)
            {
                return Direction * y.level.CompareTo(x.level);
            }
            else if (x.isAscended != y.isAscended)
            {
                return Direction * y.isAscended.CompareTo(x.isAscended);
            }
            else if (x.element != y.element)
            {
                return Direction * x.element.CompareTo(y.element);
            }

            return Direction * x.uniqueID.ToString().CompareTo(y.uniqueID.ToString());
        }
    }

    public class Character_SortByStat : CharacterSorter
    {
        Character.StatType statType;

        /// <summary>
        /// The only subclass whose constructor takes a direction, which it forwards to the base.
        /// </summary>
        public Character_SortByStat(Character.StatType stat, int dir = 1) : base(dir)
        {
            statType = stat;
        }

        public override int Compare(Character x, Character y)
        {
            // Sorts by the chosen stat alone, higher value first. There is no tie-breaker, so
            // equal stats compare as 0 and their relative order is left to the sort routine.
            return Direction * y.getStatValue(statType, false, false).CompareTo(x.getStatValue(statType, false, false));
        }
    }
}
