// Stands in for NodeCanvas (ParadoxNotion): the base classes of actions and conditions.
using System.Reflection;

namespace NodeCanvas.Framework
{
    public abstract class Task
    {
        protected virtual string info
        {
            get { return GetType().Name; }
        }
    }

    public abstract class ActionTask : Task
    {
    }

    public abstract class ConditionTask : Task
    {
        /// <summary>Binds the task's parameters to the blackboard, then checks.</summary>
        public bool Check(BlackboardSource blackboard)
        {
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var parameter = field.GetValue(this) as BBParameter;
                if (parameter != null)
                {
                    parameter.bb = blackboard;
                }
            }
            return OnCheck();
        }

        protected virtual bool OnCheck()
        {
            return true;
        }
    }
}
