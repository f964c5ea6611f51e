/*
 * Sets up app-wide localisation and error reporting for an MvvmCross app. Initialize asks the
 * subclass for a text provider builder, registers the builder and its text provider as IoC
 * singletons, loads the current language, then registers the error handler. CurrentLanguage is
 * static and can be set at any time. Resources load only once the builder is registered, so a
 * language set before Initialize is applied during it, and a later change reloads at once.
 */
using MvvmCross.Plugin.JsonLocalization;
using System;
using Joker.Utils;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Joker
{
    public abstract class App : MvxApplication
    {
        /************/
        // Settings //
        /************/

        static string m_CurrentLanguage;
        public static string CurrentLanguage
        {
            get
            {
                return m_CurrentLanguage;
            }
            set
            {
                m_CurrentLanguage = value;
                LoadLanguageResource();
            }
        }

        static bool m_LangBuilderLoaded;


        /**********/
        // Create //
        /**********/

        protected abstract TextProviderBuilder Create_TextProviderBuilder_Instance();


        /*******/
        // App //
        /*******/

        public override void Initialize()
        {
            InitializeText();
        }


        /***************/
        // Initialize //
        /***************/

        void InitializeText()
        {
            var TextProviderBuilder = Create_TextProviderBuilder_Instance();

            // Registered under the interface so LoadLanguageResource can resolve it by that type;
            // the text provider is registered as its own singleton.
            Mvx.IoCProvider.RegisterSingleton(TextProviderBuilder as IMvxTextProviderBuilder);
            Mvx.IoCProvider.RegisterSingleton(TextProviderBuilder.TextProvider);
            m_LangBuilderLoaded = true;

            LoadLanguageResource();


            // Error Handler
            var ErrorHandler = CreateErrorHandler();
            // The generic type is inferred as IErrorApplicationObject from CreateErrorHandler's
            // return type, and that is the type view-models resolve.
            Mvx.IoCProvider.RegisterSingleton(ErrorHandler);
        }


        /**********/
        // Create //
        /**********/
        protected virtual IErrorApplicationObject CreateErrorHandler()
        {
            return new ErrorApplicationObject();
        }


        /*********************/
        // Load/Reload Lang. //
        /*********************/

        public static void LoadLanguageResource()
        {
            if (m_LangBuilderLoaded && !String.IsNullOrEmpty(CurrentLanguage))
                Mvx.IoCProvider.Resolve<IMvxTextProviderBuilder>().LoadResources(CurrentLanguage);
        }
    }

}
