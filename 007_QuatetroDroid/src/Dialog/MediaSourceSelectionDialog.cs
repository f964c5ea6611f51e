/*
 * Option dialog offering Camera or Library as the media source, with Camera marked as the current
 * item. A click passes the chosen MediaSource to SelectedCommand; if no command has been assigned,
 * the click has no effect.
 */
using System.Windows.Input;
using MultiSelectOptionDialog;
using MultiSelectOptionDialog.Droid;


namespace Quatetro.Droid.Dialog
{
	public class MediaSourceSelectionDialog : OptionDialogFragment<MediaSource>
	{
		public ICommand SelectedCommand { get; set; }

		public override OptionList<MediaSource> CreateOptionItems()
		{
			return new MediaSource_OptionItemsBuilder().Generate_Items();
		}

		public override void HandleClick(MediaSource OptionSelected)
		{
			if (SelectedCommand != null)
			{
				SelectedCommand.Execute(OptionSelected);
			}
		}
     }

    public class MediaSource_OptionItemsBuilder : OptionItemsBuilder<MediaSource>
	{
		public override OptionList<MediaSource> Generate_Items()
		{
			var items = new OptionList<MediaSource>();
			items.AddItem(new OptionItem<MediaSource>("Camera", "take new photo", 0, false, MediaSource.Camera));
			items.AddItem(new OptionItem<MediaSource>("Library", "pick existing photo", 0, false, MediaSource.Library));
			// Camera is preselected every time, since the builder keeps no state between calls.
			items.CurrentItem = MediaSource.Camera;
			return items;
		}
	}
}
