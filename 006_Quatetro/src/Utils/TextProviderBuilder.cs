/*
 * Passes "Quatetro" and "TextResources" to the base text-provider builder and reports App as the
 * base application type.
 */
using System;


namespace Quatetro.Utils
{
    public class TextProviderBuilder : Joker.Utils.TextProviderBuilder
    {
        public TextProviderBuilder() : base("Quatetro", "TextResources") { }
        protected override Type BaseAppType => typeof(App);
    }
}
