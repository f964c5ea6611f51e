// Stand-in for MvvmCross 6 (not served here): the application object and the app start that opens the first screen.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    /// <summary>
    /// The setup registers the instance as IMvxApplication, calls Initialize, then resolves
    /// IMvxAppStart and starts it.
    /// </summary>
    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        /// <summary>The creatable types of the assembly that declares the concrete application.</summary>
        protected IEnumerable<Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        /// <summary>Registered lazily: the app start is built on the first resolve of IMvxAppStart.</summary>
        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
            => Mvx.IoCProvider.RegisterSingleton(typeof(IMvxAppStart), () => Mvx.IoCProvider.IoCConstruct(typeof(TMvxAppStart)));
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
        Task StartAsync(object hint = null);
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        int _started;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }

        /// <summary>Waits until the first screen has been navigated to; a second start does nothing.</summary>
        public void Start(object hint = null) => StartAsync(hint).GetAwaiter().GetResult();

        public async Task StartAsync(object hint = null)
        {
            if (Interlocked.Exchange(ref _started, 1) == 1)
                return;
            await NavigateToFirstViewModel(hint);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
