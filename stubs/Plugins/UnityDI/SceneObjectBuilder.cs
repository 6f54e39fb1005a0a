// Stands in for UnityDI: the container that also registers scene objects and builds up SceneObjects as they wake.
using UnityDI.Finders;
using UnityDI.Providers;

namespace UnityDI.SceneObjectBinding
{
    public class SceneObjectBuilder : Container, IBuilder
    {
        private readonly IGameObjectFinder _finder = new GameObjectFinder();

        public SceneObjectBuilder()
        {
            SceneObject.Builder = this;
        }

        public void RegisterSceneObject<T>(string path, string name = null) where T : class
        {
            Register(name, new SceneObjectProvider<T>(path, _finder));
        }
    }
}
