namespace DRARITEC.Crafties.Manipulation.Controllers
{
    /// <summary>
    /// The root of a prop that stays in its place in the location.
    /// </summary>
    public class StaticObject : InteractiveObjectController
    {
    }
}
