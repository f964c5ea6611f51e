/*
 * Drives Android controls through their logic without a real screen: an option dialog's checked
 * row and clicks, the list view's next-page and over-scroll commands, a bindable alert, a
 * satellite menu, and a person token field with its filtering adapter. Picker supplies a fixed
 * option list with a headline row and a repeated value. Heard records token callbacks as "+name"
 * and "-name". Controls get null where a context would go.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Joker.Droid.Controls.ListViewWithHeader;
using Joker.Droid.Controls.PawMenu;
using Joker.Droid.Dialog;
using MultiSelectOptionDialog;
using MultiSelectOptionDialog.Droid;
using MvvmCross.Commands;
using Quatetro.Droid.Controls.TAC;
using TokenAutoComplete;
using Xunit;

namespace Quatetro.Tests.Droid
{
    public class JokerDroidTests
    {
        class Picker : OptionDialogFragment<int>
        {
            public readonly List<int> Picked = new List<int>();
            public override OptionList<int> CreateOptionItems()
            {
                // The fourth argument marks row 0 as a headline; value 2 sits in rows 0, 2 and 3,
                // which the checked-row test depends on.
                var list = new OptionList<int> { CurrentItem = 2 };
                list.AddItem(new OptionItem<int>("Group", null, 0, true, 2));
                list.AddItem(new OptionItem<int>("One", null, 0, false, 1));
                list.AddItem(new OptionItem<int>("Two", null, 0, false, 2));
                list.AddItem(new OptionItem<int>("Two again", null, 0, false, 2));
                return list;
            }
            public override void HandleClick(int value) => Picked.Add(value);
        }

        class Heard : Java.Lang.Object, TokenCompleteTextView.ITokenListener
        {
            public readonly List<string> Log = new List<string>();
            public void OnTokenAdded(Java.Lang.Object token) => Log.Add("+" + token);
            public void OnTokenRemoved(Java.Lang.Object token) => Log.Add("-" + token);
        }

        [Fact]
        public void OptionListChecksTheFirstSelectableRowHoldingTheCurrentValue()
        {
            var items = new Picker().Items;
            // Row 0 holds 2 but is a headline, so the first selectable match, row 2, wins over row
            // 3; a value no row holds gives -1.
            Assert.Equal(2, Picker.GetCheckedPosition(items));
            items.CurrentItem = 9;
            Assert.Equal(-1, Picker.GetCheckedPosition(items));
        }

        [Fact]
        public void ClickOnAnOptionHandsItsValueOverWhileHeadlinesAndStrayRowsDoNothing()
        {
            var picker = new Picker();
            // The headline, row 4 past the four rows, and -1 are all refused without reaching
            // HandleClick.
            Assert.False(picker.OnOptionClicked(0));
            Assert.False(picker.OnOptionClicked(4));
            Assert.False(picker.OnOptionClicked(-1));
            Assert.True(picker.OnOptionClicked(1));
            Assert.Equal(new[] { 1 }, picker.Picked);
        }

        [Fact]
        public void ListAsksForTheNextPageOncePerTotalWithinTheLimitOfTheEnd()
        {
            var pages = 0;
            var list = new MvxListViewWithHeader(null, null) { ScrolledNearEnd = new MvxCommand(() => pages++), ScrollNearEndLimit = 3 };
            // Rows 7 to 16 of 20 are in view; 7 + 10 = 17 is not beyond 20 - 3, so no page is
            // asked for yet.
            list.OnScroll(null, 7, 10, 20);
            Assert.Equal(0, pages);
            // 8 + 10 = 18 passes 17 and runs the command once; reaching the end with the same
            // total of 20 does not run it again.
            list.OnScroll(null, 8, 10, 20);
            list.OnScroll(null, 10, 10, 20);
            Assert.Equal(1, pages);
            list.OnScroll(null, 30, 10, 40);
            Assert.Equal(2, pages);
            // Setting ItemsSource forgets the total already asked for, so the same scroll at a
            // total of 40 asks again.
            list.ItemsSource = new[] { "a" };
            list.OnScroll(null, 30, 10, 40);
            Assert.Equal(3, pages);
        }

        [Fact]
        public void StoppingWithTheLastRowInViewRunsOverScrolled()
        {
            var stops = 0;
            var list = new MvxListViewWithHeader(null, null) { OverScrolled = new MvxCommand(() => stops++) };
            // Rows 5 to 14 of 20 leave the last row out of view, so going idle does nothing.
            list.OnScroll(null, 5, 10, 20);
            list.OnScrollStateChanged(null, ScrollState.Idle);
            list.OnScroll(null, 10, 10, 20);
            // With the last row in view, state 1, which is not Idle, does not count; the next Idle
            // runs OverScrolled once.
            list.OnScrollStateChanged(null, (ScrollState)1);
            Assert.Equal(0, stops);
            list.OnScrollStateChanged(null, ScrollState.Idle);
            Assert.Equal(1, stops);
        }

        [Fact]
        public void AlertShowsWhileVisibleAndAButtonRunsItsCommandAndHidesIt()
        {
            var ran = "";
            var alert = new BindableAlertDialog(new Android.Support.V4.App.FragmentActivity().SupportFragmentManager, "Title", "Text", "Yes", "No", new MvxCommand(() => ran += "yes"), new MvxCommand(() => ran += "no"));
            // Setting Visible creates and shows a CommonDialog fragment; clearing it hides the
            // dialog and drops the fragment.
            alert.Visible = true;
            var shown = (CommonDialog)alert.Fragment;
            Assert.True(shown.IsShown);
            alert.Visible = false;
            Assert.False(shown.IsShown);
            Assert.Null(alert.Fragment);
            alert.Visible = true;
            // Button 2 runs the command passed second, then hides the alert and drops its
            // fragment.
            Assert.True(alert.OnButtonClicked(2));
            Assert.Equal("no", ran);
            Assert.False(alert.Visible);
            Assert.Null(alert.Fragment);
        }

        [Fact]
        public void TappedMenuItemRunsItsCommandAndClosesTheMenu()
        {
            var ran = 0;
            var menu = new SatelliteMenu(null);
            var item = new SatelliteMenuItem(7, null, new MvxCommand(() => ran++), default, default);
            menu.AddItems(new List<SatelliteMenuItem> { item });
            menu.Expand();
            // An item never added to the menu is refused and its command does not run.
            Assert.False(menu.OnItemClick(new SatelliteMenuItem(8, null, new MvxCommand(() => ran++), default, default)));
            // The added item's Click runs its command once and collapses the expanded menu.
            Assert.True(item.Click());
            Assert.Equal(1, ran);
            Assert.False(menu.IsExpanded);
        }

        [Fact]
        public void PersonFieldRefusesDuplicatesStopsAtItsLimitAndTellsItsListener()
        {
            var heard = new Heard();
            var field = new PersonTokenView(null, null);
            field.SetTokenListener(heard);
            var anna = new Person(1, "Anna", "DE", null);
            // Adding the same person twice is refused; the listener hears the one add and the
            // removal.
            Assert.True(field.AddObject(anna));
            Assert.False(field.AddObject(anna));
            Assert.True(field.RemoveLastObject());
            Assert.Equal(new[] { "+Anna", "-Anna" }, heard.Log);
            // After 100 accepted people the field refuses one more and keeps exactly 100 tokens.
            for (var i = 0; i < 100; i++) Assert.True(field.AddObject(new Person(i, "p" + i, null, null)));
            Assert.False(field.AddObject(anna));
            Assert.Equal(100, field.Objects.Count);
        }

        [Fact]
        public void SplitCharacterTurnsTheTypedNameIntoTheBestMatchingPerson()
        {
            var people = new List<Person> { new Person(1, "Anna", null, null), new Person(2, "Clara", null, null), new Person(3, "Joanna", null, null) };
            var adapter = new PersonAdapter(null, people);
            // "ANN" matches two of the three names regardless of case, kept in source order, so
            // item 1 is the third person; an empty filter keeps all three.
            Assert.Equal(2, adapter.FilterObjects("ANN"));
            Assert.Same(people[2], adapter.GetItem(1));
            Assert.Equal(3, adapter.FilterObjects(""));
            var field = new PersonTokenView(null, null) { Adapter = adapter };
            field.Text = "cla";
            Assert.False(field.HandleSplitChar());
            adapter.FilterObjects("cla");
            // Plain "cla" makes no token; after filtering for it, a typed "." turns the top match
            // into the only token and clears the text.
            field.Text = "cla.";
            Assert.True(field.HandleSplitChar());
            Assert.Same(people[1], field.Objects.Single());
            Assert.Equal("", field.Text);
        }
    }
}
