/*
 * Routes a pick to a MovableObject found in this object or its children, searching again on every
 * read and returning null when none exists.
 */
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Crafties.Manipulation.Routers
{
    public class RouteToChildrenMovableObject : SceneObject, IMovableObjectRouter
    {
        public MovableObject MovableObject
        {
            get { return GetComponentInChildren<MovableObject>(); }
        }
    }
}
