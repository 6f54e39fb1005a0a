/*
 * In LateUpdate, which runs after every Update in a frame, this resets the world rotation of _go
 * to zero whenever ApplyAlign is set.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation
{
    public class AlignHelper : MonoBehaviour
    {
        [SerializeField]
        private GameObject _go;

        public bool ApplyAlign { get; set; }

        public void LateUpdate()
        {
            if (ApplyAlign)
            {
                _go.transform.eulerAngles = Vector3.zero;
            }
        }
    }
}
