/*
 * Serializable pairing of a name with a conversation character prefab.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Quest
{
    [System.Serializable]
    public class ConvoCharacterEntry {
        public string name;
        public QuestConvoCharacter prefab;
    }
}
