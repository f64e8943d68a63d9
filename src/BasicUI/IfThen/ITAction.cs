/*
 * Base for actions run by an IfThenController. On Awake, in the editor too, it adds that
 * controller if missing and registers itself, destroying any other action the controller held.
 */
using BasicUI.IfThen;

namespace BasicUI.IfThen
{
using UnityEngine;

#region Editor Helper Methods
    [ExecuteInEditMode]
#endregion
    public abstract class ITAction : MonoBehaviour
    {
        public abstract void DoAction();

        public void Awake()
        {
            IfThenController controller = gameObject.AddMissingComponent<IfThenController>();
            if (controller.action != this)
            {
                DestroyImmediate(controller.action);
                controller.action = this;
            }
        }
    }
}
