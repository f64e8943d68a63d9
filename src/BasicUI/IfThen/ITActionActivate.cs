/*
 * Adds an inspector choice of enabling or disabling to activation actions; activate is true only
 * for Enable.
 */
using BasicUI.IfThen;

namespace BasicUI.IfThen
{
using UnityEngine;

    public abstract class ITActionActivate : ITAction
    {
        public enum ActiveStyle
        {
            Enable,
            Disable
        }

        [SerializeField]
        protected ActiveStyle style;  

        protected bool activate
        {
            get { return this.style == ActiveStyle.Enable; }
        }
    }
}
