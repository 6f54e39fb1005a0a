// Stands in for the GVClient billing SDK: the in-app purchase interfaces.
namespace GVClient.IAP
{
    public interface IProduct
    {
        string Identifier { get; }

        string Title { get; }

        decimal Price { get; }

        string Currency { get; }
    }

    public interface IPurchase
    {
        string ProductId { get; }

        string OrderId { get; }

        decimal Price { get; }

        string Currency { get; }
    }

    public interface IPurchaseListener
    {
        void OnPurchaseCancelled(IProduct product);

        void OnPurchaseFailed(IProduct product, string errorMessage);

        void OnPurchaseValidationFailed(IProduct product);

        void OnPurchaseSucceeded(IProduct product, IPurchase purchase);
    }

    public interface IRestorePurchaseListener
    {
        void OnPurchaseRestored(IProduct product);

        void OnRestoreFinishedSuccessfully();

        void OnRestoreFailed(string errorMessage);
    }

    public interface IInAppPurchaseManager
    {
        void Init(string publicKey, IPurchaseListener listener, System.Action<ITask> onFinished);

        IProduct[] GetProducts();

        IProduct[] GetPurchasedNonConsumables();

        void LaunchPurchaseFlow(IProduct product);

        void RestorePurchases(IRestorePurchaseListener listener);
    }
}
