// Stands in for NodeCanvas (ParadoxNotion): the blackboard, its variables and the task parameters bound to them.
using System.Collections.Generic;

namespace NodeCanvas.Framework
{
    public class BlackboardSource
    {
        private readonly Dictionary<string, object> _variables = new Dictionary<string, object>();

        public Variable<T> GetVariable<T>(string varName)
        {
            object variable;
            _variables.TryGetValue(varName, out variable);
            return variable as Variable<T>;
        }

        public T GetValue<T>(string varName)
        {
            var variable = GetVariable<T>(varName);
            return variable != null ? variable.value : default(T);
        }

        public void SetValue<T>(string varName, T value)
        {
            var variable = GetVariable<T>(varName);
            if (variable == null)
            {
                variable = new Variable<T>();
                _variables[varName] = variable;
            }
            variable.value = value;
        }
    }

    public class Variable<T>
    {
        public T value;
    }

    public abstract class BBParameter
    {
        public string name;

        public BlackboardSource bb;

        public override string ToString()
        {
            return "$" + name;
        }
    }

    public class BBParameter<T> : BBParameter
    {
        /// <summary>
        /// Only a getter, always read through bb; in NodeCanvas the value can also be set.
        /// </summary>
        public T value
        {
            get { return bb.GetValue<T>(name); }
        }
    }
}
