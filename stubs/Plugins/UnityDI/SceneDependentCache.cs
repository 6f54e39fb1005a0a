// Stands in for UnityDI: the scene objects resolved so far, dropped when a level loads.
using System.Collections.Generic;

namespace UnityDI.SceneObjectBinding
{
    public static class SceneDependentCache
    {
        internal static readonly Dictionary<object, object> Objects = new Dictionary<object, object>();

        public static void Clear()
        {
            Objects.Clear();
        }
    }
}
