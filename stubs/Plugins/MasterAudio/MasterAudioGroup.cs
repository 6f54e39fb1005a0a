// Stands in for Dark Tonic's MasterAudio: a sound group and its variations, as the scene sets them.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudioGroup : MonoBehaviour
    {
        public enum VariationMode
        {
            Normal,
            LoopedChain
        }

        public VariationMode curVariationMode = VariationMode.Normal;

        /// <summary>The variations are the group's children.</summary>
        public List<SoundGroupVariation> groupVariations
        {
            get { return new List<SoundGroupVariation>(GetComponentsInChildren<SoundGroupVariation>()); }
        }
    }

    public class SoundGroupVariation : MonoBehaviour
    {
        public bool AudioLoops;
    }
}
