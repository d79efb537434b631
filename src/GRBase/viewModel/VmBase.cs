/*
 * Base for view models that raises PropertyChanged. Every helper ends in notify(string), which
 * fires the event only when a handler is attached. The overloads differ only in how they obtain
 * the property name: it is passed in, read from a lambda, filled in by the compiler, or left empty
 * to mean all properties.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace GRBase.viewModel
{
    public class VmBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void notify<T>(Expression<Func<T>> property)
        {
            // The cast throws InvalidCastException unless the lambda body is a plain member access
            // such as () => Texto.
            notify(((MemberExpression)property.Body).Member.Name);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            notify(propertyName);
        }

        protected void NotifyChanges(string propertyName)
        {
            notify(propertyName);
        }

        protected void NotifyAll()
        {
            // By the INotifyPropertyChanged convention, an empty name tells bindings that every
            // property may have changed.
            notify(string.Empty);
        }
    }
}
