using System;

namespace DRARITEC.Generic
{
    internal static class TypeSwitch
    {
        //
        // Usage:
        // TypeSwitch.Do
        // (
        //      member,
        //      TypeSwitch.Case<int>(() => Debugger.Log("property is int")),
        //      TypeSwitch.Case<float>((x) => Debugger.Log("property is float" + x)),
        //      // custom types
        //      TypeSwitch.Case<MyType>(() => Debugger.Log("property is MyType")),
        //      // or
        //      TypeSwitch.Case<MyType>((x) => Debugger.Log("property is MyType " + x)),
        //      // default
        //      TypeSwitch.Default(() => Debugger.Log("property is default " + member.GetType()))
        // );

        #region properties

        public class CaseInfo
        {
            public bool IsDefault { get; set; }
            public Type Target { get; set; }
            public Action<object> Action { get; set; }
        }

        #endregion

        #region public

        /// <summary>
        /// Cases are tested in order and only the first match runs, so a Default placed early hides
        /// every later case. A case matches when its type is source's type or a base or interface of it.
        /// When nothing matches, nothing runs.
        /// </summary>
        public static void Do(object source, params CaseInfo[] cases)
        {
            var type = source.GetType();
            foreach (var entry in cases)
            {
                if (entry.IsDefault || entry.Target.IsAssignableFrom(type))
                {
                    // The action receives source itself, so a typed case gets the value.
                    entry.Action(source);
                    break;
                }
            }
        }

        public static CaseInfo Case<T>(Action action)
        {
            return new CaseInfo
            {
                Action = x => action(),
                Target = typeof(T)
            };
        }

        public static CaseInfo Case<T>(Action<T> action)
        {
            return new CaseInfo
            {
                Action = x => action((T)x),
                Target = typeof(T)
            };
        }

        public static CaseInfo Default(Action action)
        {
            return new CaseInfo
            {
                Action = x => action(),
                IsDefault = true
            };
        }

        #endregion
    };
}
