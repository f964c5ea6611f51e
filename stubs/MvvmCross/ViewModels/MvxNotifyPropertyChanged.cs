// Stand-in for MvvmCross 6 (not served here): INotifyPropertyChanged base with expression-named properties.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// Every event goes through InvokeOnMainThread with no interceptor and no
    /// ShouldAlwaysRaiseInpcOnUserInterfaceThread check, unlike MvvmCross 6, which offers both.
    /// </summary>
    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
            => RaisePropertyChanged(PropertyName(property));

        public Task RaisePropertyChanged(string whichProperty)
            => RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));

        /// <summary>An empty property name tells listeners that every property changed.</summary>
        public Task RaiseAllPropertiesChanged()
            => RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));

        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            InvokeOnMainThread(() => PropertyChanged?.Invoke(this, changedArgs));
            return Task.CompletedTask;
        }

        static string PropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("Expected a property access such as () => Name, got " + property, nameof(property));
        }
    }
}
