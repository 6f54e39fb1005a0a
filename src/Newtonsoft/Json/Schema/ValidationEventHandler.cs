namespace Newtonsoft.Json.Schema
{
    /// <summary>
    /// Represents the method that will handle validation event raised when validation errors are encountered.
    /// </summary>
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
