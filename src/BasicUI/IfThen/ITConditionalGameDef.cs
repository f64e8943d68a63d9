using BasicUI.IfThen;

namespace BasicUI.IfThen
{
using UnityEngine;

    /// <summary>
    /// "PerformsOnGameDef" evaluates to true if the provided gameDef matches the value provided in the Inspector
    /// </summary>
    public class ITConditionalGameDef : ITConditional
    {
        /// <summary>
        /// The GameDefKey to use to query the GameDefManager
        /// </summary>
        [SerializeField]
        private string gameDefKey;

        /// <summary>
        /// The GameDefVal to use to query the GameDefManager
        /// </summary>
        [SerializeField]
        private string gameDefVal;

        public override bool Evaluate()
        {
            //Invalid if no GameDefKey is provided, always false
            if (gameDefKey.IsNullOrEmpty())
            {
                return false;
            }

            string defVal;
            try
            {
                // Both sides are lowered, so the match ignores case. The stored value is compared
                // through its ToString form.
                defVal = GameDataManager.gameDefs.GetAsObject(gameDefKey).ToString().ToLower();
            }
            catch (System.Exception )
            {
                // Any exception from the lookup, such as a missing key, is logged locally and
                // remotely and counts as not matching.
                RxLog.Log(string.Format("GameDef:'{0}' used as a conditional but cannot be found", gameDefKey),
                    RxLog.ReportingMethod.LocalAndRemote, showAlertInDebugMode:true);
                return false;
            }
           
            string evalVal = gameDefVal.ToLower();

            return defVal.Equals(evalVal);
        }
    }
}
