/*
 * Option dialog listing the API URL choices built by ApiUrl_OptionItemsBuilder_Droid. A click
 * hands the chosen Api_Url_Types value to SwitchApiUrlCommand, and the click is ignored while that
 * command is unset.
 */
using System.Windows.Input;

using MultiSelectOptionDialog;
using MultiSelectOptionDialog.Droid;
using MvvmCross;
using static Quatetro.Utils.Settings;
using Quatetro.Services;
using Quatetro.Droid.Utils.Options;


namespace Quatetro.Droid.Dialog
{
	public class ApiUrlDialog : OptionDialogFragment<Api_Url_Types>
	{
		public ICommand SwitchApiUrlCommand { get; set; }

		public override OptionList<Api_Url_Types> CreateOptionItems()
		{
			return new ApiUrl_OptionItemsBuilder_Droid().Generate_Items();
		}

		public override void HandleClick(Api_Url_Types OptionSelected)
		{
			if (SwitchApiUrlCommand != null)
			{
				SwitchApiUrlCommand.Execute(OptionSelected);
			}
		}
	}
}
