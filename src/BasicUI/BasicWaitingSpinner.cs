/*
 * Spins the assigned image each frame. Speed counts degrees per frame at 60 fps, so the default of
 * 10 turns it 600 degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BasicUI
{
    public class BasicWaitingSpinner : MonoBehaviour
    {
        [SerializeField] protected Image waitingSpinner;

        public float speed = 10.0f;
        
        protected virtual void Update()
        {
            if (waitingSpinner.NonNull())
            {
                waitingSpinner.transform.Rotate(Vector3.back * speed * Time.deltaTime * 60.0f);
            }
        }
    }
}
