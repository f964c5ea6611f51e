// Stand-in for MvvmCross 6 (not served here): the presenter contract and the view dispatcher.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    /// <summary>
    /// Shows a view model that navigation has built, prepared and initialized, and closes it.
    /// Resolved from IoC on each navigation; the host or platform registers it.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(IMvxViewModel viewModel);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    /// <summary>
    /// The view that shows each view model: a view names its view model as the generic argument of
    /// its base class (MvxActivity&lt;T&gt;, MvxFragment&lt;T&gt;, ...).
    /// </summary>
    public interface IMvxViewsContainer
    {
        Type GetViewType(Type viewModelType);
    }

    public class MvxViewsContainer : IMvxViewsContainer
    {
        private readonly System.Collections.Generic.Dictionary<Type, Type> _views = new System.Collections.Generic.Dictionary<Type, Type>();

        public MvxViewsContainer(System.Collections.Generic.IEnumerable<System.Reflection.Assembly> viewAssemblies)
        {
            foreach (var view in System.Linq.Enumerable.SelectMany(viewAssemblies, a => a.GetTypes()))
            {
                if (view.IsAbstract || view.ContainsGenericParameters) continue;
                for (var type = view.BaseType; type != null; type = type.BaseType)
                {
                    if (type.IsGenericType && typeof(IMvxViewModel).IsAssignableFrom(type.GetGenericArguments()[0]))
                    {
                        _views[type.GetGenericArguments()[0]] = view;
                        break;
                    }
                }
            }
        }

        public Type GetViewType(Type viewModelType)
            => _views.TryGetValue(viewModelType, out var view) ? view : throw new Exceptions.MvxException("View Type not found for {0}", viewModelType);
    }

    public interface IMvxViewDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    /// <summary>There is no UI thread here: a requested action runs at once on the caller's thread.</summary>
    public class MvxViewDispatcher : IMvxViewDispatcher
    {
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
            => MvxImmediateDispatch.Run(action, maskExceptions);
    }
}
