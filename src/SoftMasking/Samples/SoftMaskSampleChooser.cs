/*
 * Lets a dropdown switch between sample scenes whose names match the texts of its options.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace SoftMasking.Samples
{
    public class SoftMaskSampleChooser : MonoBehaviour
    {
        public Dropdown dropdown;
        public Text fallbackLabel;

        public void Start()
        {
            var name = SceneManager.GetActiveScene().name;
            // The current scene is selected before the listener is added. Setting value here
            // therefore raises onValueChanged without reloading the scene.
            dropdown.value = dropdown.options.FindIndex(x => x.text == name);
            dropdown.onValueChanged.AddListener(Choose);
        }

        public void Choose(int sampleIndex)
        {
            var name = dropdown.options[sampleIndex].text;
            SceneManager.LoadScene(name);
        }
    }
}
