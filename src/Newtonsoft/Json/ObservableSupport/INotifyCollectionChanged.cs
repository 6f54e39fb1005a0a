namespace Newtonsoft.Json.ObservableSupport
{
    /// <summary>
    /// Notifies listeners of dynamic changes, such as when items get added and removed or the whole list is refreshed.
    /// </summary>
    public interface INotifyCollectionChanged
    {
        // Occurs when an item is added, removed, or the whole list is refreshed.
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
