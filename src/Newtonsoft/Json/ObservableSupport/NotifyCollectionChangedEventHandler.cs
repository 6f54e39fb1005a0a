namespace Newtonsoft.Json.ObservableSupport
{
    /// <summary>
    /// Delegate for NotifyCollectionChangedEventHandler.
    /// </summary>
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
