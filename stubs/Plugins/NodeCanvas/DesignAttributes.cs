// Stands in for ParadoxNotion's design attributes that mark tasks and their fields for the graph editor.
using System;

namespace ParadoxNotion.Design
{
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    public class BlackboardOnlyAttribute : Attribute
    {
    }
}
