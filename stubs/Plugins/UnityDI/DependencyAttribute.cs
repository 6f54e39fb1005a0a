// Stands in for UnityDI: marks a property the container fills in BuildUp, by type and optional name.
using System;

namespace UnityDI
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute()
        {
        }

        public DependencyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
