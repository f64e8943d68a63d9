/*
 * Node visual that adds a vertical layout group and holds a phase ID and sub-phase ID through
 * setter and getter pairs.
 */
using UnityEngine.UI;

namespace Assets.Scripts.Game.PathOfTheAncients
{
    public class PathOfTheAncientsSplitNodeGroupVis : PathOfTheAncientsNodeVis
    {
        public VerticalLayoutGroup baseLayoutGroup;

        /// <summary>
        /// Stays null until SetPhaseID is called.
        /// </summary>
        string _phaseID;
        public void SetPhaseID(string phaseID)
        {
            _phaseID = phaseID;
        }
        public string GetPhaseID()
        {
            return _phaseID;
        }

        string _subPhaseID;
        public void SetSubPhaseID(string subPhaseID)
        {
            _subPhaseID = subPhaseID;
        }
        public string GetSubPhaseID()
        {
            return _subPhaseID;
        }
    }
}
