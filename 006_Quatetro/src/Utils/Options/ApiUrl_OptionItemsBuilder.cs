/*
 * Builds the option list for a multi-select dialog that picks the API server. It adds one item for
 * Settings.Api_Url_Types.Live and one for Alpha, each with a label and a second text. Before
 * returning the list, it marks the value currently stored in Settings.ApiUrl as the current item.
 */
namespace Quatetro.Utils.Options
{
    public class ApiUrl_OptionItemsBuilder : MultiSelectOptionDialog.OptionItemsBuilder<Settings.Api_Url_Types>
    {
        public override MultiSelectOptionDialog.OptionList<Settings.Api_Url_Types> Generate_Items()
        {
            MultiSelectOptionDialog.OptionList<Settings.Api_Url_Types> items =
                new MultiSelectOptionDialog.OptionList<Settings.Api_Url_Types>();
            items.AddItem(new MultiSelectOptionDialog.OptionItem<Settings.Api_Url_Types>(
                "Live Server",
                "www.service-host.example",
                0,
                false,
                Settings.Api_Url_Types.Live));
            items.AddItem(new MultiSelectOptionDialog.OptionItem<Settings.Api_Url_Types>(
                "Alpha Server",
                "alpha.service-host.example",
                0,
                false,
                Settings.Api_Url_Types.Alpha));
            items.CurrentItem = Settings.ApiUrl;
            return items;
        }
    }
}
