// Stands in for UnityDI: finds scene objects by name or by path ("UI Root/Camera").
using UnityEngine;

namespace UnityDI.Finders
{
    public class GameObjectFinder : IGameObjectFinder
    {
        public GameObject Find(string path)
        {
            return GameObject.Find(path);
        }
    }
}
