/*
 * Two-value enum picking a side, where Left is the default value.
 */
namespace Assets.Scripts.Game.Quest
{
    public enum ConvoCharacterSide
    {
        Left = 0,
        /// <summary>
        /// Right implicitly takes the value 1.
        /// </summary>
        Right
    }
}
