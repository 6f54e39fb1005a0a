namespace Newtonsoft.Json.ObservableSupport
{
    /// <summary>
    /// Delegate for AddingNewEventHandler.
    /// </summary>
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
