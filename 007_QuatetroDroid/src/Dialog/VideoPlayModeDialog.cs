/*
 * Option dialog for the video autoplay setting. The builder creates three localized entries for
 * On, WifiOnly and Off and marks the stored AutoPlayVideoMode as current, and a click hands the
 * chosen mode to Command. AutoPlay_VideoModeOptionItemsBuilder only delegates to
 * VideoPlayMode_OptionItemsBuilder, so both produce the same list.
 */
using System.Windows.Input;

using MultiSelectOptionDialog;
using MultiSelectOptionDialog.Droid;
using MvvmCross;
using static Quatetro.Utils.Settings;
using Quatetro.Services;


namespace Quatetro.Droid.Dialog
{
	public class VideoPlayModeDialog : OptionDialogFragment<AutoPlay_VideoMode>
	{
		public ICommand Command { get; set; }

		public override OptionList<AutoPlay_VideoMode> CreateOptionItems()
		{
			return new AutoPlay_VideoModeOptionItemsBuilder().Generate_Items();
		}

		public override void HandleClick(AutoPlay_VideoMode OptionSelected)
		{
			// With no Command assigned, a selection is dropped without changing anything.
			if (Command != null)
			{
				Command.Execute(OptionSelected);
			}
		}
	}

	public class AutoPlay_VideoModeOptionItemsBuilder : VideoPlayMode_OptionItemsBuilder
	{
		public override OptionList<AutoPlay_VideoMode> Generate_Items()
		{
			return base.Generate_Items();
		}
	}

	public class VideoPlayMode_OptionItemsBuilder : OptionItemsBuilder<AutoPlay_VideoMode>
	{
		public override OptionList<AutoPlay_VideoMode> Generate_Items()
		{
			var items = new OptionList<AutoPlay_VideoMode>();
			// The language service is resolved on each call, so the titles and descriptions use
			// whatever text it returns when the dialog is built. Each entry pairs a title key with
			// a description key from the SettingsViewModel section.
			ILangService langService = Mvx.IoCProvider.Resolve<ILangService>();
			items.AddItem(new OptionItem<AutoPlay_VideoMode>(langService.GetText("item_videoModePlay_CelluarWifi", "SettingsViewModel", "Quatetro"),
			                                                 langService.GetText("item_videoModePlay_On_Description", "SettingsViewModel", "Quatetro"),
			                                                 0, false, AutoPlay_VideoMode.On));
			items.AddItem(new OptionItem<AutoPlay_VideoMode>(langService.GetText("item_videoModePlay_WifiOnly", "SettingsViewModel", "Quatetro"),
			                                                 langService.GetText("item_videoModePlay_WifiOnly_Description", "SettingsViewModel", "Quatetro"),
			                                                 0, false, AutoPlay_VideoMode.WifiOnly));
			items.AddItem(new OptionItem<AutoPlay_VideoMode>(langService.GetText("item_videoModePlay_Never", "SettingsViewModel", "Quatetro"),
			                                                 langService.GetText("item_videoModePlay_Never_Description", "SettingsViewModel", "Quatetro"),
			                                                 0, false, AutoPlay_VideoMode.Off));
			// AutoPlayVideoMode comes from the statically imported Settings class and decides
			// which of the three entries shows as current.
			items.CurrentItem = AutoPlayVideoMode;
			return items;
		}
	}
}
