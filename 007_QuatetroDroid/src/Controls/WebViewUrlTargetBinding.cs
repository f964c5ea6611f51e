using System;
using Android.Webkit;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Quatetro.Droid.Controls
{
    /// <summary>
    /// Binds a web view's "Url" to a view model's URL: each value set is loaded.
    /// </summary>
    public class WebViewUrlTargetBinding : MvxAndroidTargetBinding
    {
        public WebViewUrlTargetBinding(WebView target)
            : base(target)
        {
        }

        public override Type TargetType => typeof(string);

        protected override void SetValueImpl(object target, object value)
        {
            if (!string.IsNullOrEmpty((string)value))
                ((WebView)target).LoadUrl((string)value);
        }
    }
}
