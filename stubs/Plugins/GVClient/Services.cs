// Stands in for the GVClient billing SDK: the remote content and push services, of which the game calls nothing.
namespace GVClient.RemoteContent
{
    public interface IContentManager
    {
    }
}

namespace GVClient.Push
{
    public interface IPushManager
    {
    }
}
