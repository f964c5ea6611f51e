/*
 * A search bar made of a localized-hint text field and a tinted icon, plus an MvvmCross two-way
 * binding between a string property and the field's text. The text field can be made
 * non-interactive through a styleable boolean read while the view is constructed.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using Quatetro.Services;
using Quatetro;
using Android.Text;
using MvvmCross;
using Quatetro.Domains;
using Newtonsoft.Json;

namespace Quatetro.Droid.Controls.Search
{
    [Register("quatetro.droid.controls.search.CustomSearchView")]
    public class CustomSearchView : LinearLayout
    {
        public bool EditTextEnabled { get; set; }
        public CustomEditText EditText { get; set; }
        public ImageView ImageView { get; set; }

        public CustomSearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Must run before EditText.EditTextEnabled is assigned below, since that assignment
            // copies the value read here.
            ReadTypeProperties(attrs);
            // Inflated with no parent and then added with AddView, so the inflated root becomes a
            // child of this LinearLayout.
            var view = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.search_layout, null);
            EditText = view.FindViewById<CustomEditText>(Resource.Id.EditText);
            EditText.Hint = Mvx.IoCProvider.Resolve<ILangService>().GetText("placeholder_text", "SearchViewModel", "Quatetro");
            EditText.EditTextEnabled = EditTextEnabled;
            ImageView = view.FindViewById<ImageView>(Resource.Id.SearchImageView);
            // Multiplying by white at alpha 100 of 255 keeps the icon's hue while lowering its
            // opacity.
            ImageView.SetColorFilter(Color.Argb(100, 255, 255, 255), PorterDuff.Mode.Multiply);
            AddView(view);
        }

        protected void ReadTypeProperties(IAttributeSet attrs)
        {
            var typeAttributes = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.CustomSearchView, 0, 0);
            try
            {
                // Reads index 0 of the CustomSearchView styleable and defaults to true when the
                // attribute is absent; Recycle in finally returns the array even if reading
                // throws.
                EditTextEnabled = typeAttributes.GetBoolean(0, true);
            }
            finally
            {
                typeAttributes.Recycle();
            }
        }
    }

    [Register("quatetro.droid.controls.search.CustomEditText")]
    public class CustomEditText : EditText {
        private bool m_EditTextEnabled;
        
        public bool EditTextEnabled { 
            get
            {
                return m_EditTextEnabled;
            }
            // Setting false turns off click, focus and enabled; setting true later does not turn
            // them back on.
            set
            {
                m_EditTextEnabled = value;
                if (!m_EditTextEnabled)
                {
                    Clickable = false;
                    Focusable = false;
                    Enabled = false;
                }
            }
        }
        public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            // While disabled it returns false without calling the base handler, so the field
            // ignores the touch.
            return EditTextEnabled && base.OnTouchEvent(e);
        }
    }

    public class CustomSearchViewTargetBinding : MvxAndroidTargetBinding
    {
        protected CustomSearchView CustomSearchView => (CustomSearchView)Target;

        public CustomSearchViewTargetBinding(CustomSearchView target)
            : base(target)
        {
        }

        /// <summary>
        /// The bound value is the search text as a string.
        /// </summary>
        public override Type TargetType => typeof(string);

        /// <summary>
        /// Two-way by default, so typing updates the view model and view model changes replace the
        /// text.
        /// </summary>
        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override void SubscribeToEvents()
        {
            CustomSearchView.EditText.TextChanged += TargetOnTextChanged;
        }


        private void TargetOnTextChanged(object sender, EventArgs eventArgs)
        {
            // Skips the update if Target is no longer a CustomSearchView.
            if (!(Target is CustomSearchView target))
                return;

            FireValueChanged(target.EditText.Text);
        }


        protected override void SetValueImpl(object target, object value)
        {
            ((CustomSearchView)target).EditText.Text = (string)value;
        }

        /// <summary>
        /// Removes the handler added in SubscribeToEvents while the target is still a
        /// CustomSearchView, so the text field stops raising updates into a disposed binding.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (Target is CustomSearchView target)
                {
                    target.EditText.TextChanged -= TargetOnTextChanged;
                }
            }
            base.Dispose(isDisposing);
        }
    }
}
