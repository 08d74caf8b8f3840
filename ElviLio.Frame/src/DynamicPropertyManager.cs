/*
 * Adds read-only properties to type TTarget at runtime, on top of the type's own properties. The
 * constructor registers the manager as TTarget's TypeDescriptor provider. From then on, every
 * descriptor request for TTarget returns a DynamicTypeDescriptor that appends the Properties list
 * to the properties the earlier provider reports. That list is passed by reference, so properties
 * added or cleared later show up on the next GetProperties call with no new registration. Each new
 * manager stacks one more provider on top of the ones already registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ElviLio.Frame
{
    /// <summary>
    /// 动态属性管理：给类型T在运行时加上属性，TypeDescriptor（属性表）列出类型自身的属性和这里加入的属性
    /// </summary>
    public class DynamicPropertyManager<TTarget> : TypeDescriptionProvider
    {
        private readonly TypeDescriptionProvider _baseProvider;
        private readonly List<PropertyDescriptor> _properties = new List<PropertyDescriptor>();

        public DynamicPropertyManager() : base(TypeDescriptor.GetProvider(typeof(TTarget)))
        {
            // The earlier provider must be captured before AddProvider. Captured afterwards, it
            // would be this manager itself, and GetTypeDescriptor would call itself forever.
            _baseProvider = TypeDescriptor.GetProvider(typeof(TTarget));
            TypeDescriptor.AddProvider(this, typeof(TTarget));
        }

        public IList<PropertyDescriptor> Properties
        {
            get { return _properties; }
        }

        public void RemoveAllProperties()
        {
            _properties.Clear();
        }

        /// <summary>
        /// This only builds the descriptor. It shows up on TTarget only after the caller adds it to
        /// Properties.
        /// </summary>
        public static DynamicPropertyDescriptor<TTargetType, TPropertyType> CreateProperty<TTargetType, TPropertyType>(
            string displayName, TPropertyType defaultValue, Func<TTargetType, TPropertyType> getter, Attribute[] attributes)
        {
            return new DynamicPropertyDescriptor<TTargetType, TPropertyType>(displayName, defaultValue, getter, attributes);
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new DynamicTypeDescriptor(_baseProvider.GetTypeDescriptor(objectType, instance), _properties);
        }

        private class DynamicTypeDescriptor : CustomTypeDescriptor
        {
            private readonly List<PropertyDescriptor> _properties;

            public DynamicTypeDescriptor(ICustomTypeDescriptor parent, List<PropertyDescriptor> properties) : base(parent)
            {
                _properties = properties;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                // The attribute filter applies only to the type's own properties. The added
                // properties are always appended after them, and duplicate names are not checked.
                return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>().Concat(_properties).ToArray());
            }
        }
    }

    /// <summary>
    /// 运行时加入的属性：值由getter从对象读出，只读
    /// </summary>
    public class DynamicPropertyDescriptor<TTarget, TProperty> : PropertyDescriptor
    {
        private readonly TProperty _defaultValue;
        private readonly Func<TTarget, TProperty> _getter;

        public DynamicPropertyDescriptor(string displayName, TProperty defaultValue, Func<TTarget, TProperty> getter, Attribute[] attributes)
            : base(displayName, attributes)
        {
            _defaultValue = defaultValue;
            _getter = getter;
        }

        public override Type ComponentType
        {
            get { return typeof(TTarget); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(TProperty); }
        }

        public override object GetValue(object component)
        {
            // The component is cast to TTarget, so passing an object of any other type throws
            // InvalidCastException.
            return _getter((TTarget)component);
        }

        public override void SetValue(object component, object value)
        {
            // IsReadOnly is true, so setting a value always throws.
            throw new NotSupportedException();
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            // Values are compared with object.Equals, so the value is boxed. For example, an int
            // getter returning 0 against a default of 0 gives false.
            return !Equals(GetValue(component), _defaultValue);
        }
    }
}
