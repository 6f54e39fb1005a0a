using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
    /// <summary>
    /// A touch on the draw area: From is where the finger was on the last frame and To where it is
    /// now, both projected onto the draw area's plane.
    /// </summary>
    public class Touch3D
    {
        public UserInput.Touch Touch { get; set; }

        public Vector3 From { get; set; }

        public Vector3 To { get; set; }
    }
}
