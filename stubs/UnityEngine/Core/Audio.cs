// Stands in for the Unity engine: audio and particles, which keep their values and play nothing.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
    }

    public partial class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;
    }
}
