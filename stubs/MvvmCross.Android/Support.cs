// Stand-in for MvvmCross 6 Android support packages (MvvmCross.Droid.Support.V4 / V7.AppCompat / V7.RecyclerView): views whose view model is their binding context, the launcher, the application; the rest plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Input;
using global::Android.Content;
using global::Android.Runtime;
using global::Android.Util;
using global::Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragment : global::Android.Support.V4.App.Fragment, MvvmCross.Platforms.Android.Views.IMvxAndroidView
    {
        public MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();
        public IMvxViewModel ViewModel { get => BindingContext.DataContext as IMvxViewModel; set => BindingContext.DataContext = value; }
        public override void OnDestroy()
        {
            base.OnDestroy();
            MvvmCross.Platforms.Android.Presenters.MvxAndroidViewPresenter.ViewDestroyed(ViewModel);
        }
        public virtual string UniqueImmutableCacheTag => Tag;
    }

    public abstract class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        protected MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public new TViewModel ViewModel { get => (TViewModel)base.ViewModel; set => base.ViewModel = value; }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public class MvxAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity, MvvmCross.Platforms.Android.Views.IMvxAndroidView
    {
        public MvxAppCompatActivity() { }
        protected MvxAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();
        public IMvxViewModel ViewModel { get => BindingContext.DataContext as IMvxViewModel; set => BindingContext.DataContext = value; }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            MvvmCross.Platforms.Android.Presenters.MvxAndroidViewPresenter.ViewDestroyed(ViewModel);
        }
    }

    public class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public MvxAppCompatActivity() { }
        protected MvxAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public new TViewModel ViewModel { get => (TViewModel)base.ViewModel; set => base.ViewModel = value; }
    }

    /// <summary>
    /// The launcher activity: creating it finishes the setup and starts the app's app start.
    /// </summary>
    public abstract class MvxSplashScreenAppCompatActivity : MvxAppCompatActivity
    {
        /// <summary>
        /// resourceId is ignored here, so no splash layout is shown; MvvmCross sets it as the
        /// content view while the setup runs.
        /// </summary>
        protected MvxSplashScreenAppCompatActivity(int resourceId = 0) { }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            Mvx.IoCProvider.Resolve<IMvxAppStart>().Start();
        }
    }

    public class MvxAppCompatSetup : MvvmCross.Platforms.Android.Core.MvxAndroidSetup { }

    public class MvxAppCompatSetup<TApplication> : MvxAppCompatSetup where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp() => new TApplication();
    }

    /// <summary>
    /// The application: on OnCreate it registers its setup type, which the launcher activity runs.
    /// </summary>
    public abstract class MvxAppCompatApplication<TMvxAndroidSetup, TApplication> : global::Android.App.Application
        where TMvxAndroidSetup : MvxAppCompatSetup<TApplication>, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAppCompatApplication() { }
        protected MvxAppCompatApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.RegisterSetupType<TMvxAndroidSetup>();
        }
    }

    public class MvxAppCompatViewPresenter : MvvmCross.Platforms.Android.Presenters.MvxAndroidViewPresenter
    {
        public MvxAppCompatViewPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies) { }
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector { int GetItemViewType(object forItemObject); int GetItemLayoutId(int fromViewType); }

    public abstract class MvxTemplateSelector<TItem> : IMvxTemplateSelector where TItem : class
    {
        public int GetItemViewType(object forItemObject) => SelectItemViewType(forItemObject as TItem);
        public abstract int GetItemLayoutId(int fromViewType);
        protected abstract int SelectItemViewType(TItem forItemObject);
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
    using RecyclerViewBase = global::Android.Support.V7.Widget.RecyclerView;

    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        int ItemTemplateId { get; set; }
        ICommand ItemClick { get; set; }
        ICommand ItemLongClick { get; set; }
        object GetItem(int viewPosition);
    }

    public interface IMvxRecyclerViewHolder : MvvmCross.Base.IMvxDataConsumer { }

    public class MvxRecyclerAdapter : RecyclerViewBase.Adapter, IMvxRecyclerAdapter
    {
        public MvxRecyclerAdapter() : this(null) { }
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext) { BindingContext = bindingContext; }
        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected IMvxAndroidBindingContext BindingContext { get; }
        public bool ReloadOnAllItemsSourceSets { get; set; }
        public virtual IEnumerable ItemsSource { get; set; }
        public int ItemTemplateId { get; set; }
        public virtual IMvxTemplateSelector ItemTemplateSelector { get; set; }
        public ICommand ItemClick { get; set; }
        public ICommand ItemLongClick { get; set; }
        /// <summary>
        /// ItemCount is 0, GetItem gives null and OnBindViewHolder does nothing whatever
        /// ItemsSource holds, so no item is shown; MvvmCross counts the items source and binds each
        /// holder to its item.
        /// </summary>
        public override int ItemCount => 0;
        public virtual object GetItem(int viewPosition) => null;
        public override int GetItemViewType(int position) => 0;
        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext) => null;
        public override void OnBindViewHolder(RecyclerViewBase.ViewHolder holder, int position) { }
    }

    public class MvxRecyclerView : RecyclerViewBase
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerAdapter()) { }
        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, new MvxRecyclerAdapter()) { }
        /// <summary>
        /// The adapter argument is dropped and Adapter only stores a value, so the platform
        /// RecyclerView gets no adapter; MvvmCross sets it as the view's adapter.
        /// </summary>
        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle) { }
        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public new IMvxRecyclerAdapter Adapter { get; set; }
        public IMvxTemplateSelector ItemTemplateSelector { get; set; }
    }
}
