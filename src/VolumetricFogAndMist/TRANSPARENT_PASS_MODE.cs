/*
 * Declares three named options, None, ScreenDirect and BlendPass, with no other logic.
 */
using UnityEngine;

namespace VolumetricFogAndMist {
    public enum TRANSPARENT_PASS_MODE {
        None,
        ScreenDirect,
        BlendPass,
    }

}
