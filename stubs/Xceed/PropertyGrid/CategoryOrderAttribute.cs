// Stand-in for the Xceed WPF toolkit's CategoryOrderAttribute (Extended.Wpf.Toolkit, not served here):
// the place of a category in the PropertyGrid stand-in's list.
using System;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CategoryOrderAttribute : Attribute
    {
        public CategoryOrderAttribute(string categoryName, int order)
        {
            CategoryValue = categoryName;
            Order = order;
        }

        public string CategoryValue { get; private set; }

        public int Order { get; private set; }

        // Several orders stand on one class, so each instance is its own attribute.
        public override object TypeId
        {
            get { return this; }
        }
    }
}
