/*
 * Hands out ObjectManipulators by resolving them from the DI container, which fills their
 * [Dependency] properties; the gesture controller calls it at each touch start.
 */
using UnityDI;

namespace DRARITEC.Crafties.Manipulation
{
    public class ObjectManipulatorFactory
    {
        private readonly Container _container;

        public ObjectManipulatorFactory(Container container)
        {
            _container = container;
        }

        public ObjectManipulator CreateManipulator()
        {
            return _container.Resolve<ObjectManipulator>();
        }
    }
}
