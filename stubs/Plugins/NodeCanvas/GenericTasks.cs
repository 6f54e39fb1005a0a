// Stands in for NodeCanvas (ParadoxNotion): the generic tasks that AOTDummy names.
namespace NodeCanvas.Tasks.Actions
{
    /// <summary>
    /// Empty here; in NodeCanvas each of these tasks has its own parameters and acts when its graph
    /// runs it.
    /// </summary>
    public class SetVariable<T> : NodeCanvas.Framework.ActionTask { }
    public class SendEvent<T> : NodeCanvas.Framework.ActionTask { }
    public class SendMessage<T> : NodeCanvas.Framework.ActionTask { }
    public class AddElementToList<T> : NodeCanvas.Framework.ActionTask { }
    public class RemoveElementFromList<T> : NodeCanvas.Framework.ActionTask { }
    public class PickRandomListElement<T> : NodeCanvas.Framework.ActionTask { }
    public class PickListElement<T> : NodeCanvas.Framework.ActionTask { }
    public class SetListElement<T> : NodeCanvas.Framework.ActionTask { }
}

namespace NodeCanvas.Tasks.Conditions
{
    public class CheckVariable<T> : NodeCanvas.Framework.ConditionTask { }
    public class CheckEvent<T> : NodeCanvas.Framework.ConditionTask { }
    public class ListContainsElement<T> : NodeCanvas.Framework.ConditionTask { }
    public class CheckCSharpEvent<T> : NodeCanvas.Framework.ConditionTask { }
    public class CheckStaticCSharpEvent<T> : NodeCanvas.Framework.ConditionTask { }
}
