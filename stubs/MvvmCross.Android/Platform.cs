// Stand-in for MvvmCross 6 Android platform (MvvmCross.Platforms.Android.*): the start sequence and a presenter that creates each view model's view and runs it; the rest plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using global::Android.Content;
using global::Android.OS;
using global::Android.Runtime;
using global::Android.Util;
using global::Android.Views;
using global::Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity { global::Android.App.Activity Activity { get; } }

    public class MvxAndroidTask { protected void StartActivity(Intent intent) => global::Android.App.Application.Context.StartActivity(intent); }

    // The activity on top is the last one created.
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity { public global::Android.App.Activity Activity => global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity; }
}

namespace MvvmCross.Platforms.Android.Core
{
    public interface IMvxSavedStateConverter { MvvmCross.ViewModels.IMvxBundle Read(global::Android.OS.Bundle bundle); }

    /// <summary>
    /// The start sequence (working): IoC with the core MvvmCross services, the app's platform
    /// registrations (InitializeFirstChance), the application created and initialized, then
    /// InitializeLastChance. It runs once.
    /// </summary>
    public class MvxAndroidSetup
    {
        private bool _initialized;

        public virtual void EnsureInitialized()
        {
            if (_initialized) return;
            _initialized = true;
            var ioc = Mvx.IoCProvider;
            if (!ioc.CanResolve(typeof(MvvmCross.Logging.IMvxLog)))
                ioc.RegisterSingleton<MvvmCross.Logging.IMvxLog>(new MvvmCross.Logging.MvxConsoleLog());
            ioc.RegisterSingleton<MvvmCross.Views.IMvxViewDispatcher>(new MvvmCross.Views.MvxViewDispatcher());
            ioc.RegisterSingleton<MvvmCross.Navigation.IMvxNavigationService>(new MvvmCross.Navigation.MvxNavigationService());
            ioc.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            ioc.RegisterSingleton<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>(new MvvmCross.Platforms.Android.MvxAndroidCurrentTopActivity());
            ioc.RegisterSingleton<MvvmCross.Views.IMvxViewsContainer>(new MvvmCross.Views.MvxViewsContainer(GetViewAssemblies()));
            ioc.RegisterSingleton<MvvmCross.Views.IMvxViewPresenter>(CreateViewPresenter());
            // MvvmCross's own plug-ins (File, Network) register themselves as the setup loads them.
            ioc.RegisterSingleton<MvvmCross.Plugin.File.IMvxFileStore>(new MvvmCross.Plugin.File.MvxIoFileStore());
            ioc.RegisterSingleton<MvvmCross.Plugin.Network.Reachability.IMvxReachability>(new MvvmCross.Plugin.Network.Reachability.MvxReachability());
            var targets = new MvvmCross.Binding.Bindings.Target.Construction.MvxTargetBindingFactoryRegistry();
            ioc.RegisterSingleton<MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry>(targets);
            var converters = new MvvmCross.Converters.MvxValueConverterRegistry();
            ioc.RegisterSingleton<MvvmCross.Converters.IMvxValueConverterRegistry>(converters);
            InitializeFirstChance();
            var app = CreateApp();
            ioc.RegisterSingleton(app);
            app.Initialize();
            FillTargetFactories(targets);
            FillValueConverters(converters);
            InitializeLastChance();
        }

        protected virtual IMvxApplication CreateApp() => throw new InvalidOperationException("No application to create");

        protected virtual MvvmCross.Views.IMvxViewPresenter CreateViewPresenter()
            => new MvvmCross.Platforms.Android.Presenters.MvxAndroidViewPresenter(GetViewAssemblies());

        protected virtual IEnumerable<Assembly> GetViewAssemblies() => new[] { GetType().Assembly };

        protected virtual void InitializeFirstChance() { }
        protected virtual void FillTargetFactories(MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry registry) { }
        protected virtual void FillValueConverters(MvvmCross.Converters.IMvxValueConverterRegistry registry) { }
        protected virtual void InitializeLastChance() { }
    }

    /// <summary>
    /// Holds the one setup of the process; the application registers its type on OnCreate.
    /// </summary>
    public class MvxAndroidSetupSingleton
    {
        private static Func<MvxAndroidSetup> s_Factory;
        private static MvxAndroidSetupSingleton s_Instance;
        private MvxAndroidSetup _setup;

        public static void RegisterSetupType<TSetup>() where TSetup : MvxAndroidSetup, new() => s_Factory = () => new TSetup();

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
            => s_Instance ?? (s_Instance = new MvxAndroidSetupSingleton { _setup = s_Factory() });

        public virtual void EnsureInitialized() => _setup.EnsureInitialized();
    }
}

namespace MvvmCross.Platforms.Android.Binding
{
    internal static class NamespaceMarker { }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext { object LayoutInflaterHolder { get; } View BindingInflate(int resourceId, ViewGroup viewGroup); }

    /// <summary>
    /// Always null in this stub, while MvvmCross returns the Android binding context on top of its
    /// binding-context stack.
    /// </summary>
    public static class MvxAndroidBindingContextHelpers { public static IMvxAndroidBindingContext Current() => null; }

    public static class MvxAndroidBindingContextOwnerExtensions
    {
        // Inflates the layout in the owner's activity; MvxBind attributes stay unapplied.
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            var context = owner as Context ?? (owner as global::Android.Support.V4.App.Fragment)?.Activity ?? global::Android.App.Application.Context;
            return LayoutInflater.From(context).Inflate(resourceId, viewGroup);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public abstract class MvxAndroidTargetBinding : IDisposable
    {
        protected MvxAndroidTargetBinding(object target) { Target = target; }
        protected object Target { get; }
        public abstract Type TargetType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public virtual void SubscribeToEvents() { }
        protected abstract void SetValueImpl(object target, object value);
        /// <summary>
        /// Empty here, so a change made in the view never reaches the view model, even in a two-way
        /// binding; MvvmCross raises the binding's ValueChanged with the new value.
        /// </summary>
        protected void FireValueChanged(object newValue) { }
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool isDisposing) { }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public interface IMvxAdapter : IListAdapter { }

    /// <summary>
    /// Always 0 in this stub, so no item template is read from the layout's attributes; MvvmCross
    /// reads it from the MvxItemTemplate attribute.
    /// </summary>
    public static class MvxAttributeHelpers { public static int ReadListItemTemplateId(Context context, IAttributeSet attrs) => 0; }

    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        public MvxAdapter(Context context) : this(context, null) { }
        /// <summary>
        /// The binding context is ignored here, while MvvmCross keeps it to bind each item view.
        /// </summary>
        public MvxAdapter(Context context, BindingContext.IMvxAndroidBindingContext bindingContext) { Context = context; }
        protected MvxAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Context Context { get; }
        private IEnumerable _itemsSource;
        public IEnumerable ItemsSource { get => _itemsSource; set => SetItemsSource(value); }
        public int ItemTemplateId { get; set; }
        protected virtual void SetItemsSource(IEnumerable value) => _itemsSource = value;
        public virtual object GetRawItem(int position) => null;
        /// <summary>
        /// Count is 0 and GetView gives null whatever ItemsSource holds, so the list shows no rows;
        /// MvvmCross counts the items source and inflates ItemTemplateId for each row.
        /// </summary>
        public override int Count => 0;
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => null;
        protected virtual View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId) => null;
        public override void NotifyDataSetChanged() { }
        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e) { }
    }

    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context)) { }
        public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs) { Adapter = adapter; }
        protected MvxListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// This property hides ListView.Adapter and only stores the value, so the platform list
        /// never gets the adapter; MvvmCross sets it on the ListView itself.
        /// </summary>
        public new IMvxAdapter Adapter { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    using global::Android.App;
    using global::Android.Support.V4.App;
    using MvvmCross.Platforms.Android.Presenters.Attributes;
    using FragmentActivity = global::Android.Support.V4.App.FragmentActivity;
    using MvvmCross.Platforms.Android.Views;

    /// <summary>
    /// Shows each view model in the view that MvvmCross finds for it, and hands it to whoever
    /// prints the screens (the host). An activity is launched with the view model; a fragment is
    /// added to the container of its host activity, which is shown first where it isn't on top.
    /// A view that fails while it opens is reported, as an uncaught exception would be on a phone.
    /// </summary>
    public class MvxAndroidViewPresenter : MvvmCross.Views.IMvxViewPresenter
    {
        public static MvvmCross.Views.IMvxViewPresenter Host { get; set; }

        public static event Action<IMvxViewModel, Exception> ViewFailed;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies) { }

        /// <summary>
        /// Fails, as MvvmCross does, for a view model that no view shows.
        /// </summary>
        public virtual async Task<bool> Show(IMvxViewModel viewModel)
        {
            var viewType = Mvx.IoCProvider.Resolve<MvvmCross.Views.IMvxViewsContainer>().GetViewType(viewModel.GetType());
            var presentation = viewType.GetCustomAttribute<MvxFragmentPresentationAttribute>();
            if (presentation != null && !(TopActivity()?.ViewModel?.GetType() == presentation.ActivityHostViewModelType))
            {
                var hostViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(presentation.ActivityHostViewModelType, null, null), null, null);
                await Show(hostViewModel);
            }
            var shown = true;
            try
            {
                // The fragment replaces the container's content and is never added to the back
                // stack, whatever AddToBackStack says; MvvmCross adds it to the back stack when
                // that flag is set.
                new Instrumentation().RunOnMainSync(() =>
                {
                    shown = Host == null || Host.Show(viewModel).Result;
                    var view = (IMvxAndroidView)Activator.CreateInstance(viewType, true);
                    view.ViewModel = viewModel;
                    if (view is Activity activity)
                        new Instrumentation().Launch(activity);
                    else
                        ((FragmentActivity)TopActivity()).SupportFragmentManager.BeginTransaction()
                            .Replace(presentation.FragmentContentId, (global::Android.Support.V4.App.Fragment)view, viewType.Name).Commit();
                });
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Log(MvvmCross.Logging.MvxLogLevel.Error, () => viewType.Name + " failed", e);
                ViewFailed?.Invoke(viewModel, e);
                return false;
            }
            return shown;
        }

        public virtual Task<bool> Close(IMvxViewModel viewModel)
        {
            foreach (var activity in Instrumentation.Activities.Reverse())
            {
                if ((activity as IMvxAndroidView)?.ViewModel == viewModel)
                {
                    activity.Finish();
                    return Task.FromResult(true);
                }
                var fragment = (activity as FragmentActivity)?.SupportFragmentManager.Fragments.FirstOrDefault(f => (f as IMvxAndroidView)?.ViewModel == viewModel);
                if (fragment != null)
                {
                    fragment.FragmentManager.BeginTransaction().Remove(fragment).Commit();
                    return Task.FromResult(true);
                }
            }
            return Host?.Close(viewModel) ?? Task.FromResult(false);
        }

        /// <summary>
        /// A view that is destroyed closes its view model.
        /// </summary>
        internal static void ViewDestroyed(IMvxViewModel viewModel)
        {
            if (viewModel != null)
                Host?.Close(viewModel);
        }

        private static IMvxAndroidView TopActivity() => Instrumentation.Activities.LastOrDefault() as IMvxAndroidView;
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public enum MvxPopBackStack { Inclusive = 1 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : Attribute
    {
        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, int fragmentContentId = global::Android.Resource.Id.Content,
            bool addToBackStack = false, string popBackStackImmediateName = "", MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive)
        {
            // popBackStackImmediateName and popBackStackImmediateFlag are dropped in this stub,
            // while MvvmCross keeps both on the attribute for its presenter.
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
        }
        public Type ActivityHostViewModelType { get; }
        public int FragmentContentId { get; }
        public bool AddToBackStack { get; set; }
        public bool PopBackStack { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>
    /// A view of MvvmCross: its view model is its binding context's data context.
    /// </summary>
    public interface IMvxAndroidView : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public abstract class MvxActivity : global::Android.App.Activity, IMvxAndroidView
    {
        protected MvxActivity() { }
        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();
        public IMvxViewModel ViewModel { get => BindingContext.DataContext as IMvxViewModel; set => BindingContext.DataContext = value; }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Presenters.MvxAndroidViewPresenter.ViewDestroyed(ViewModel);
        }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        protected MvxActivity() { }
        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public new TViewModel ViewModel { get => (TViewModel)base.ViewModel; set => base.ViewModel = value; }
    }
}
