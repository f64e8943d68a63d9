/*
 * Reports this GameObject's name to the local player's quest manager as an OnObjectEnabled
 * objective, on this instance's first enable only.
 */
using Messages.quest;
using UnityEngine;

namespace Assets.Scripts.Game.Quest
{
    public class OnObjectEnabledQuestCondition : MonoBehaviour
    {
        private bool wasFired = false;

        private void Start()
        {

        }

        void OnEnable()
        {
            if (!this.wasFired)
            {
                ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.OnObjectEnabled, this.gameObject.name);
                this.wasFired = true;
            }
        }
    }
}
