/*
 * Carries extra drop data into Accept; it holds only an AcceptType.
 */
namespace DRARITEC.Crafties.Manipulation.Drop
{
    public struct AcceptInfo
    {
        public AcceptType AcceptType;
    }
}
