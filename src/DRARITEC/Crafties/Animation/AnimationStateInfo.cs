/*
 * Converts between normalized time and frame numbers for one named animation state.
 */
namespace DRARITEC.Crafties.Animation
{
    public class AnimationStateInfo
    {
        public string Name { get; set; }
        public int FrameCount { get; set; }

        /// <summary>
        /// Truncates toward zero, so 30 frames at time 0.99 gives frame 29.
        /// </summary>
        public int NTimeToFrame(float time)
        {
            return (int)(FrameCount * time);
        }

        public float FrameToNTime(int frame)
        {
            return (float)frame / FrameCount;
        }
    }
}
