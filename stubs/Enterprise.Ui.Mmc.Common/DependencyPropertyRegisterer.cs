// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties): registers WPF dependency properties.
using System;
using System.Windows;

namespace Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties
{
    public sealed class DependencyPropertyRegisterer<TValue, TOwner> where TOwner : DependencyObject
    {
        private readonly string _name;

        public DependencyPropertyRegisterer(string name)
        {
            _name = name;
        }

        public TValue DefaultValue { get; set; }

        public bool Inherits { get; set; }

        public Action<TOwner, TValue, TValue> OnValueChanged { get; set; }

        public DependencyProperty Register()
        {
            return DependencyProperty.Register(_name, typeof(TValue), typeof(TOwner), CreateMetadata());
        }

        public DependencyProperty RegisterAttached<TClass>()
        {
            return DependencyProperty.RegisterAttached(_name, typeof(TValue), typeof(TClass), CreateMetadata());
        }

        private PropertyMetadata CreateMetadata()
        {
            PropertyChangedCallback changed = (element, args) =>
            {
                var onValueChanged = OnValueChanged;
                if (onValueChanged != null)
                {
                    onValueChanged((TOwner)element, (TValue)args.OldValue, (TValue)args.NewValue);
                }
            };
            return new FrameworkPropertyMetadata(DefaultValue, Inherits ? FrameworkPropertyMetadataOptions.Inherits : FrameworkPropertyMetadataOptions.None, changed);
        }
    }
}
