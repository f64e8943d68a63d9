using BasicUI.IfThen;

namespace BasicUI.IfThen
{
    using UnityEngine;

    /// <summary>
    /// Abstract base class for IfThenConditionals
    /// </summary>
    [ExecuteInEditMode]
    public abstract class ITConditional : MonoBehaviour
    {
        /// <summary>
        /// Returns true if the condition is met, false otherwise
        /// </summary>
        public abstract bool Evaluate();

        /// <summary>
        /// Generic Awake.  Ensures that the conditional is assigned to this controller.
        /// </summary>
        public void Awake()
        {
            IfThenController controller = gameObject.AddMissingComponent<IfThenController>();
            // [ExecuteInEditMode] makes this run in the editor too. Adding a conditional adds a
            // controller if there is none, and makes this the controller's only conditional by
            // destroying any other one at once.
            if (controller.conditional != this)
            {
                DestroyImmediate(controller.conditional);
                controller.conditional = this;
            }
        }
    }
}
