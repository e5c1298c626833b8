/*
 * Spawns NumberOfNPC yellow, size-96 "@" labels at the world origin on Start. It uses TextMeshPro
 * components when SpawnType is 0 and legacy TextMesh components for any other value, so the two
 * text renderers can be compared under the same load.
 */
using UnityEngine;

namespace TMPro.Examples
{   
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {

            // All objects share one position, so they overlap exactly.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)     // TextMeshPro
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else // Text Mesh
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh text = go.AddComponent<TextMesh>();
                    // TextMesh needs the font's material on its renderer to draw glyphs; TheFont
                    // must be assigned for this branch.
                    go.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }


            }
        }
    }
}
