/*
 * Internal, non-generic provider that gets an object from a Container and can be disposed.
 */
namespace UnityDI
{
    internal interface IProviderWrapper
    {
        object GetObject(Container container);

        void Dispose();
    }
}
