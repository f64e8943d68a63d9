/*
 * Switches an object between SoftMask and the standard Mask, so that enabling one disables the
 * other. The Image is turned off along with Mask unless doNotTouchImage is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SoftMasking.Samples
{
    public class SoftMaskToggler : MonoBehaviour
    {
        public GameObject mask;
        public bool doNotTouchImage;

        public void Toggle(bool enabled)
        {
            if (mask) {
                mask.GetComponent<SoftMask>().enabled = enabled;
                mask.GetComponent<Mask>().enabled = !enabled;
                if (!doNotTouchImage) {
                    mask.GetComponent<Image>().enabled = !enabled;
                }
            }
        }
    }
}
