/*
 * Screen controller with no behavior beyond its ScreenController base.
 */
using Assets.Scripts.Core_Library.Screen_Management;

namespace Assets.Scripts.Game.Battleships
{
    public class BattleshipBlueprintsScreenController : ScreenController
    {

    }
}
