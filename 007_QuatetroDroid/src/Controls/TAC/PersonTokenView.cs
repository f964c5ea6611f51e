/*
 * Token entry field for people, together with its suggestion adapter and item type.
 * PersonTokenView turns typed text into Person tokens, each drawn with a layout showing the name.
 * PersonAdapter supplies suggestions filtered by name, and Person carries the data, with ToString
 * giving the token label. Both views cast their Context to Activity to reach the inflater, so they
 * need an activity host.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross;
using MvvmCross.Logging;
using Java.Lang;
using Toasts.Forms.Plugin.Abstractions;
using System.Collections.Generic;
using System.Linq;
using Toasts.Forms.Plugin.Droid;
using TokenAutoComplete;

namespace Quatetro.Droid.Controls.TAC
{
	[Android.Runtime.Register("quatetro.droid.controls.tac.PersonTokenView")]

	public class PersonTokenView : TokenCompleteTextView
	{
		ITokenListener tokenListener;

		public PersonTokenView(Context context, IAttributeSet attrs)
		: base(context, attrs)
		{
			// Allows up to 100 tokens, with no duplicates and no collapsing; a comma, semicolon or
			// period ends a token.
			SetTokenClickStyle(TokenCompleteTextView.TokenClickStyle.Select);

			SetTokenLimit(100);
			PerformBestGuess(true);
			AllowCollapse(false);
			AllowDuplicates(false);
			SetSplitChar(',', ';','.');
        }

        protected override void ReplaceText(ICharSequence text)
        {
			try
			{
				// Java exceptions from the base replacement are logged at trace level and
				// swallowed, so they do not propagate.
				base.ReplaceText(text);
			}
			catch (Java.Lang.Exception exception)
			{
				Mvx.IoCProvider.Resolve<IMvxLog>().Trace(exception.Message, exception);
			}
		}

		public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
		{
			var conn = base.OnCreateInputConnection(outAttrs);
			if (conn != null)
			{
				// Wraps the base connection; when there is no base connection, the view offers
				// none.
				var con = new TokenInputConnection(this, conn, true);
				// Asks the keyboard not to learn from what is typed.
				outAttrs.ImeOptions |= ImeFlags.NoPersonalizedLearning;
				return con;
			}
			return null;
		}

		/// <summary>
		/// Uso una persona vuota come default object
		/// </summary>
		protected override Java.Lang.Object DefaultObject(string completionText)
		{
			// Text that matches no suggestion becomes an empty Person, whose label is null.
			var person = new Person();
			return person;
		}

		public override void SetTokenListener(ITokenListener p0)
		{
			// Stored before the base call, so AddListeners runs with the new listener already in
			// place.
			tokenListener = p0;
			base.SetTokenListener(p0);

			AddListeners();
		}

		protected override View GetViewForObject(Java.Lang.Object obj)
		{
			// Inflated with the parent for layout parameters but not attached here.
			LinearLayout view = (LinearLayout)((Activity)Context).LayoutInflater.Inflate(Resource.Layout.AgendaTokenLayout, (ViewGroup)Parent, false);
			view.FindViewById<TextView>(Resource.Id.name).Text = ((Person)obj).ToString();
			return view;
		}
	}

    public class PersonAdapter : FilteredArrayAdapter
    {
        public PersonAdapter(Context context, List<Person> items) 
            : base(context, Resource.Layout.ListItemPerson, Resource.Id.name, items)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses a recycled row when one is offered and inflates only when none is.
            if (convertView == null)
            {
                convertView = ((Activity)Context).LayoutInflater.Inflate(Resource.Layout.ListItemPerson, parent, false);
            }

            var person = (Person)GetItem(position);
            ((TextView)convertView.FindViewById(Resource.Id.name)).Text = person.Name;
            ((TextView)convertView.FindViewById(Resource.Id.text)).Text = person.Country;
            ((UniversalImageView)convertView.FindViewById(Resource.Id.image)).ImageUrl = person.Thumbnail;

            return convertView;
        }

        protected override bool KeepObject(Java.Lang.Object p0, string p1)
        {
            // Case-insensitive substring match on Name: typing "an" keeps both "Anna" and
            // "Jordan".
            var valueLowered = p1.ToLower();
            return ((Person)p0).Name.ToLower().Contains(valueLowered);
        }
    }

	public class Person : Java.Lang.Object
    {
		public int ID { get; set; }

		public string Name { get; set; }

		public string Country { get; set; }

		public string Thumbnail { get; set; }

        public Person()
        {
        }

        public Person(int id, string name, string country, string thumbnail)
		{
			this.ID = id;
			this.Name = name;
			this.Country = country;
			this.Thumbnail = thumbnail;
		}

        /// <summary>
        /// Returns the name, which is the label the token view shows.
        /// </summary>
        public override string ToString()
        {
					return Name;
      
        }
    }
}
