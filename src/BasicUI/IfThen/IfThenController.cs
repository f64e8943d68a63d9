using BasicUI.IfThen;

namespace BasicUI.IfThen
{
    using UnityEngine;

    /// <summary>
    /// - If and then conditionals used commonly to activate or deactivate components.
    /// </summary>
    [RequireComponent(typeof(ITConditional))]
    [RequireComponent(typeof(ITAction))]
    public class IfThenController : MonoBehaviour
    {
        /// <summary>
        /// The conditionals to evaluate.
        /// </summary>
        [SerializeField]
        public ITConditional conditional;

        /// <summary>
        /// The actions that are executed if all evaluated conditionals evaluate to true.
        /// </summary>
        [SerializeField]
        public ITAction action;

        /// <summary>
        /// If the conditional evaluates to true, do the associated action
        /// </summary>
        public void Awake()
        {
            // This runs once, in Awake. The action fires only when both parts are assigned and the
            // condition holds, and the condition is never checked again afterwards.
            if (conditional.NonNull() && conditional.Evaluate() && action.NonNull())
            {
                action.DoAction();
            }
        }
    }
}
