// Stands in for the engine's UnityEngine.Audio.AudioMixer. A plain stand-in written from the
// game's calls: SetFloat keeps the exposed parameter's value and nothing is heard.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }
}
