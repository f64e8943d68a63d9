/*
 * Serializable pairing of a name with a quest HUD icon.
 */
using UnityEngine;

namespace Assets.Scripts.Core_Library.UI_Elements
{
    [System.Serializable]
    public class QuestIconEntry {
        public string name;
        public Assets.Scripts.Game.Quest.QuestHudIcon icon;
    }
}
