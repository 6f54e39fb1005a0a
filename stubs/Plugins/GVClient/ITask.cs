// Stands in for the GVClient billing SDK: an asynchronous SDK task and its outcome.
namespace GVClient
{
    public interface ITask
    {
        bool Success { get; }

        string ErrorMessage { get; }

        void Retry();
    }
}
