namespace DRARITEC.Crafties.Manipulation.Controllers
{
    /// <summary>
    /// A character: an item that has no drop detectors of its own and moves between locations
    /// and the character panel.
    /// </summary>
    public class CharacterMovableObject : MovableObject
    {
        /// <summary>
        /// Where a hint over the character points, or null for above its position.
        /// </summary>
        public HintTarget HintTarget
        {
            get { return GetComponentInChildren<HintTarget>(); }
        }
    }
}
