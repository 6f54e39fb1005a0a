namespace Newtonsoft.Json.ObservableSupport
{
    /// <summary>
    /// Represents the method that handles the <see cref="INotifyPropertyChanging.PropertyChanging">PropertyChanging</see> event.
    /// </summary>
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
