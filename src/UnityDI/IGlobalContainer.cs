/*
 * A container that builds up objects and activates or deactivates child containers for each
 * context string.
 */
namespace UnityDI
{
    using UnityDI.Finders;
    using UnityDI.Providers;

    public interface IGlobalContainer : IFactoryContainer
    {
        Container ActivateChildContainer(string context);

        void DeactivateChildContainer(string context);
    }
}
