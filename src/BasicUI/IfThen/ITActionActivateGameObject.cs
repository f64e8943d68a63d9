/*
 * Sets each listed game object active when the style is Enable and inactive when it is Disable, in
 * list order.
 */
using System.Collections.Generic;
using BasicUI.IfThen;

namespace BasicUI.IfThen
{
using UnityEngine;

    public class ITActionActivateGameObject : ITActionActivate
    {
        [SerializeField]
        List<GameObject> gameObjects = new List<GameObject>(1);

        public override void DoAction()
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                gameObjects[i].NullSafeSetActive(activate);
            }
        }
    }
}
