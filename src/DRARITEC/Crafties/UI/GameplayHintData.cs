/*
 * Plain hint data adding object, slot and satisfaction-hint identifiers plus a linked hint.
 */
namespace DRARITEC.Crafties.UI
{
    public class GameplayHintData : HintData
    {
        public string ObjectId;
        public string SlotId;

        public string SatisfactionHintId;

        public GameplayHintData SatisfactionHint;
    }
}
