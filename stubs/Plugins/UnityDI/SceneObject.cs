// Stands in for UnityDI: the scene-bound MonoBehaviour that injects itself on Awake, and its life cycle.
using UnityEngine;

namespace UnityDI.SceneObjectBinding
{
    public enum LifeCycle
    {
        Spawning,
        Alive,
        Destroying,
        Destroyed
    }

    public class SceneObject : MonoBehaviour
    {
        public static IBuilder Builder { get; set; }

        // Objects placed in a scene, or spawned with no tween, are alive from the start.
        public LifeCycle LifeCycle { get; set; } = LifeCycle.Alive;

        public bool IsDestroying
        {
            get { return LifeCycle == LifeCycle.Destroying || LifeCycle == LifeCycle.Destroyed; }
        }

        public virtual void Awake()
        {
            if (Builder != null)
            {
                Builder.BuildUp(this);
            }
        }
    }
}
