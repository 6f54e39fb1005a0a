/*
 * Sets the material's render queue at Start to the chosen RenderQueue plus IndexShift, so objects
 * in the same queue can be ordered: a shift of 1 draws after a shift of 0.
 */
using UnityEngine;

namespace WELDAZO.FX
{
    public class RenderOrder : MonoBehaviour
    {
        public RenderQueue RenderQueue = RenderQueue.Geometry;
        public int IndexShift = 0;

        public void Start()
        {
            UpdateRenderQueue();
        }

        private void UpdateRenderQueue()
        {
            if (GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null)
            {
				// Renderer.material makes a per-renderer copy, so only this object's queue
				// changes.
				GetComponent<Renderer>().material.renderQueue = (int)RenderQueue + IndexShift;
            }
        }
    }
}
