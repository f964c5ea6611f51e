/*
 * Runs the compose screen. Recipients are chosen as tokens in an autocomplete view, and each token
 * added or removed is mirrored in the view model's RecipientList. Two binding-only properties
 * connect the view model to the token view: Contacts replaces the dropdown's suggestions and
 * AddToken inserts a token, then moves focus to the body. A watcher on the subject strips line
 * breaks and sends the cursor to the body, and a layout listener scrolls back to the top when the
 * visible frame shrinks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Quatetro.Domains;
using Quatetro.Droid.Controls;
using Quatetro.Droid.Controls.TAC;
using Quatetro.Services;
using Quatetro.ViewModels.Messages;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using TokenAutoComplete;
using Person = Quatetro.Droid.Controls.TAC.Person;

namespace Quatetro.Droid.Views.Messages
{
    /// <summary>
    /// Keeps a single-line field free of line breaks by moving the focus to a second field instead;
    /// only the second field is used after construction.
    /// </summary>
    public class MyTextWatcher : Java.Lang.Object, ITextWatcher
    {
        private readonly EditText _EditText;
        private readonly EditText _EditText2Focus;

        public MyTextWatcher(EditText txt, EditText txt_to_focus)
        {
            _EditText = txt;
            _EditText2Focus = txt_to_focus;
        }

        public void AfterTextChanged(IEditable s)
        {
            // Scans from the end towards the start, so removing the character at i - 1 does not
            // shift the positions still to be checked. Example: "ab\ncd" has length 5; at i = 3
            // the "\n" is removed, giving "abcd", and the loop continues with i = 2 and i = 1.
            for (int i = s.Length(); i > 0; i--)
            {
                if (s.SubSequence(i - 1, i).ToString().Equals("\n"))
                {
                    // Changing the Editable here calls the watcher again, and that nested call
                    // finds no more line breaks and changes nothing.
                    s.Replace(i - 1, i, "");
                    // Each line break removed moves the focus to the second field and puts its
                    // cursor at the start.
                    _EditText2Focus.RequestFocus();
                    _EditText2Focus.SetSelection(0);
                }
            }

            s.ToString();
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        { }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        { }
    }

    [Activity(NoHistory = false
    , ScreenOrientation = ScreenOrientation.Portrait
    , ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    internal class MessageWriteView : PawMenuBaseView<MessageWriteViewModel>, TokenCompleteTextView.ITokenListener
    {
        #region Members
        PersonTokenView m_TokenView;
        #endregion

        #region Properties
        /// <summary>
        /// A setter-only binding target whose getter always returns null. A contact with a non-null
        /// name becomes a token with no country, and the cursor is then put at the start of the
        /// body.
        /// </summary>
        public Contact AddToken
        {
            get => null;

            set
            {
                if (value != null && value.Name != null)
                {
                    m_TokenView.AddObject(new Person(value.ID, value.Name, null, value.Thumbnail), value.Name);
                    var writeText = FindViewById<EditText>(Resource.Id.messageBody_EditText);
                    writeText?.RequestFocus();
                    writeText.SetSelection(0);
                }
            }
        }

        /// <summary>
        /// Another setter-only binding target. The value is only checked for null; the suggestions
        /// are rebuilt from ViewModel.Contacts, set as a new adapter, and the dropdown is opened.
        /// </summary>
        public List<Search> Contacts
        {
            get => null;

            set
            {
                // The token view is set in Init, so values that arrive before that are ignored.
                if (value != null && m_TokenView != null)
                {
                    var people = ViewModel.Contacts.Select(c => new Person(c.ID, c.Name, c.Country, c.Thumbnail)).ToList();

                    m_TokenView.Adapter = new PersonAdapter(this, people);
                    m_TokenView.ShowDropDown();
                }
            }
        }
        #endregion

        #region Construction
        public MessageWriteView() :
            base(Resource.Layout.message_write_view)
        {
        }
        #endregion

        protected override void Init(Bundle savedInstanceState)
        {
            base.Init(savedInstanceState);

            // Set the token view
            m_TokenView = FindViewById<PersonTokenView>(Resource.Id.contact_TokenView);
            // Starts with an empty adapter, so the token view has an adapter before the Contacts
            // binding first supplies suggestions.
            m_TokenView.Adapter = new PersonAdapter(this, new List<Person>());
            // Registers this activity as the token listener, so adding or removing a token calls
            // OnTokenAdded or OnTokenRemoved.
            m_TokenView.SetTokenListener(this);

            // Set the bindings
            MvxFluentBindingDescriptionSet<MessageWriteView, MessageWriteViewModel> set =
                this.CreateBindingSet<MessageWriteView, MessageWriteViewModel>();
            set.Bind(this).For(f => f.Contacts).To(vm => vm.Contacts);
            set.Bind(this).For(f => f.AddToken).To(vm => vm.AddToken);
            set.Apply();

            // Prepare reply body
            PrepareReplyBody();

            // Add text listener to the message subject to remove new lines
            var messageSubject = FindViewById<EditText>(Resource.Id.messageSubject_EditText);
            messageSubject.AddTextChangedListener(new MyTextWatcher(messageSubject, FindViewById<EditText>(Resource.Id.messageBody_EditText)));

            // Scroll to the top
            SetScrollPosition();
        }

        #region TAC Events
        public void OnTokenAdded(Java.Lang.Object token)
        {
            // Each token is expected to be a Person, and the recipient stores only its ID and
            // name.
            ViewModel.RecipientList.Add(new RecipientContainer(ViewModel, new Contact { ID = ((Person)token).ID, Name = ((Person)token).Name }));
        }

        public void OnTokenRemoved(Java.Lang.Object token)
        {
            // Removes every recipient with the token's ID, so duplicate entries for one contact
            // all go together.
            ViewModel.RecipientList.RemoveAll(i => i.BaseEntity.ID == ((Person)token).ID);
        }
        #endregion

        #region Menu
        private enum ContextMenu
        {
            MessageSend
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var langService = Mvx.IoCProvider.Resolve<ILangService>();
            const string source = nameof(MessageWriteViewModel);
            // ShowAsAction.Always keeps the send icon in the action bar rather than in the
            // overflow menu.
            menu.Add(0, (int)ContextMenu.MessageSend, 0, new Java.Lang.String(langService.GetText("btn_message_send", source))).
                SetIcon(Resource.Drawable.send_message).
                SetShowAsAction(ShowAsAction.Always);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Send is the only item handled here, and every other item goes to the base class.
            if (item.ItemId == (int)ContextMenu.MessageSend)
            {
                ViewModel.SendMessageCommand.Execute(null);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion

        #region Private methods
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            DetectIfKeyboardIsShow();
        }

        /// <summary>
        /// Stores the bottom of the visible window frame when it is called from OnCreate. After
        /// every later layout pass, a smaller bottom is taken as the keyboard covering the window,
        /// and the view scrolls to the top. Example: a bottom of 1920 that becomes 1100 triggers
        /// the scroll.
        /// </summary>
        private void DetectIfKeyboardIsShow()
        {
            var linRoot = FindViewById<RelativeLayout>(Resource.Id.messageWriteView_RelativeLayout);
            var r = new Android.Graphics.Rect();
            var view = Window.DecorView;
            view.GetWindowVisibleDisplayFrame(r);

            int iHeightDefault = r.Bottom;

            linRoot.ViewTreeObserver.GlobalLayout += (sender, e) =>
            {
                r = new Android.Graphics.Rect();
                view = Window.DecorView;
                view.GetWindowVisibleDisplayFrame(r);

                if (iHeightDefault > r.Bottom)
                    SetScrollPosition();
            };
        }
        void ShowKeyboard(View view)
        {
            view.RequestFocus();
            var imm = GetSystemService(Context.InputMethodService) as InputMethodManager;
            imm.ShowSoftInput(view, ShowFlags.Forced);
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }

        private void PrepareReplyBody()
        {
            var messageBody = FindViewById<EditText>(Resource.Id.messageBody_EditText);

            // Body text that is already present gets two line breaks in front of it, so "Hi"
            // becomes "\n\nHi" and typing at position 0 starts above the existing text.
            if (!string.IsNullOrEmpty(messageBody.Text))
            {
                messageBody.Text = $"\n\n{messageBody.Text}";
            }
        }

        private void SetScrollPosition()
        {
            var scrollView = FindViewById<FixedNestedScrollView>(Resource.Id.message_nestedScrollView);
            // Post defers the scroll until the queued layout work has run, so the scroll is not
            // lost to a layout pass that is still pending.
            scrollView.Post(() => scrollView.ScrollTo(0, 0));
        }
        #endregion
    }
}
