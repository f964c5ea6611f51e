/*
 * Registers the reporter service and the two REST client types with the MvvmCross IoC container,
 * once per PluginLoader instance.
 */
using Echo.Services.Reporter;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Plugin;
using Echo.Services.Network;

namespace Echo
{
    public class PluginLoader
    {
        private bool _loaded = false;

       

        /// <summary>
        /// The flag is set before registering, so a second call returns at once. The reporter is
        /// one shared singleton, while each REST client type is only registered as a type.
        /// </summary>
        public void EnsureLoaded()
        {
            if (this._loaded)
                return;

            

            this._loaded = true;

            Mvx.IoCProvider.ConstructAndRegisterSingleton<Services.Reporter.IReporterService, Services.Reporter.ReporterService>();
            Mvx.IoCProvider.RegisterType<Services.Network.IMvxRestClient, Services.Network.MvxRestClient>();
            Mvx.IoCProvider.RegisterType<Services.Network.IMvxJsonRestClient, Services.Network.MvxJsonRestClient>();
        }
    }


}
