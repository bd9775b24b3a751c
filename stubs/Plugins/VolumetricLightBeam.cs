// Stands in for the VLB (Volumetric Light Beam) plug-in's beam component. A plain stand-in
// written from the game's calls: it keeps the beam values set on it and draws nothing.
using UnityEngine;

namespace VLB
{
    public class VolumetricLightBeam : MonoBehaviour
    {
        public Color color = Color.white;
        public float intensityGlobal = 1f;
        public float noiseIntensity = 0.5f;
        public float fallOffStart;
        public float fallOffEnd = 3f;
    }
}
