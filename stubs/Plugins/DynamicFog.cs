// Stands in for the DynamicFogAndMist plug-in's camera fog component. A plain stand-in written
// from the game's calls: it keeps the fog values set on it and draws nothing.
using UnityEngine;

namespace DynamicFogAndMist
{
    public class DynamicFog : MonoBehaviour
    {
        public float alpha = 1f;
        public Color color = Color.white;
        public Color color2 = Color.white;
        public float distance;
    }
}
