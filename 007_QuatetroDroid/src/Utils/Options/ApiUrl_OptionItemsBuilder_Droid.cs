/*
 * Android subclass whose item list is exactly what the base builder generates; the override only
 * forwards.
 */
using MultiSelectOptionDialog;
using Quatetro.Utils.Options;
using static Quatetro.Utils.Settings;

namespace Quatetro.Droid.Utils.Options
{
    public class ApiUrl_OptionItemsBuilder_Droid : ApiUrl_OptionItemsBuilder
    {
        public override OptionList<Api_Url_Types> Generate_Items()
        {
            return base.Generate_Items();
        }
    }
}
