using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Common
{
    /// <summary>Base of the observable models and view models: raises PropertyChanged for a named property.</summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the property named (the calling member when no name is given).</summary>
        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Raises PropertyChanged for the property the expression reads: RaisePropertyChanged(() => Name).</summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(GetPropertyName(property));
        }

        internal static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var body = property.Body as MemberExpression ?? (property.Body as UnaryExpression)?.Operand as MemberExpression;
            if (body == null) throw new ArgumentException("The expression must read a property.", nameof(property));
            return body.Member.Name;
        }
    }
}
