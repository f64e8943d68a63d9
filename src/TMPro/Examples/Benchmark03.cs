/*
 * Unity benchmark script that, on Start, creates NumberOfNPC objects at the world origin. Each one
 * shows a yellow "@" at size 96, either as a TextMeshPro component or as a legacy TextMesh using
 * TheFont, depending on SpawnType.
 */
using UnityEngine;
using TMPro;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;

        public Font TheFont;


        private void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {
            // With the default of 12 this makes 12 overlapping objects; a count of 0 or less
            // creates none.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Only 0 selects TextMeshPro; any other value takes the TextMesh path, which needs
                // TheFont assigned.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    // Color32(255,255,0,255) is opaque yellow, matching the TextMesh branch.
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The renderer's material is set to the font's material so the TextMesh draws
                    // with the same font it is given on the next line.
                    textMesh.GetComponent<Renderer>().sharedMaterial = this.TheFont.material;
                    textMesh.font = this.TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }
}
