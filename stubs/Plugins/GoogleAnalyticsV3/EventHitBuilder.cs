// Stands in for the Google Analytics v3 Unity plugin: the builder of an event hit.
public class EventHitBuilder
{
    private string _eventCategory;

    private string _eventAction;

    private string _eventLabel;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        _eventCategory = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        _eventAction = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        _eventLabel = eventLabel;
        return this;
    }

    /// <summary>An event needs a category and an action; null when either is missing.</summary>
    public EventHitBuilder Validate()
    {
        return string.IsNullOrEmpty(_eventCategory) || string.IsNullOrEmpty(_eventAction) ? null : this;
    }

    public override string ToString()
    {
        return _eventCategory + "/" + _eventAction + (_eventLabel != null ? "/" + _eventLabel : "");
    }
}
