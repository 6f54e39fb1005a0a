/*
 * Hint data shown on a timer by HintManager, holding its type, animated flag and the seconds
 * accumulated since it was last shown.
 */
namespace DRARITEC.Crafties.UI
{
    public class RandomHintData : HintData
    {
        public HintTypes HintType;
        public bool Animated;
        public float TimeSinceLastShow;

        public RandomHintData()
        {
        }

        public RandomHintData(RandomHintData hintData) : base(hintData)
        {
            Animated = hintData.Animated;
            HintType = hintData.HintType;
        }
    }
}
