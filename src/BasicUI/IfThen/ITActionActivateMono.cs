/*
 * Applies the chosen style to each listed MonoBehaviour through NullSafeSetActive, once per list
 * entry.
 */
using System.Collections.Generic;
using BasicUI.IfThen;

namespace BasicUI.IfThen
{
using UnityEngine;

    public class ITActionActivateMono : ITActionActivate
    {
        [SerializeField]
        private List<MonoBehaviour> mono;

        public override void DoAction()
        {
            for (int i = 0; i < mono.Count; i++)
            {
                mono[i].NullSafeSetActive(activate);
            }
        }
    }
}
