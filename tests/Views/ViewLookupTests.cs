using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Quatetro.Tests.Support;
using Xunit;

namespace Quatetro.Tests.Views
{
    public class ViewLookupTests
    {
        /// <summary>
        /// Every view model that a Navigate call of the core names, as its source writes it, has the
        /// Android view that MvvmCross shows it through.
        /// </summary>
        [Fact]
        public void EveryViewModelTheCoreNavigatesToHasAView()
        {
            TestApp.Start();
            var named = Directory.GetFiles(Path.Combine(Root(), "006_Quatetro", "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Navigate(?:<\s*|\(\s*typeof\(\s*)([\w.]+)"))
                .Select(m => m.Groups[1].Value.Split('.').Last())
                .Distinct()
                .ToList();
            var viewModels = typeof(App).Assembly.GetTypes().Where(t => typeof(IMvxViewModel).IsAssignableFrom(t) && named.Contains(t.Name)).ToList();
            Assert.Equal(named.Count, viewModels.Count);
            var views = Mvx.IoCProvider.Resolve<IMvxViewsContainer>();
            var missing = viewModels.Where(vm => { try { views.GetViewType(vm); return false; } catch (Exception) { return true; } }).Select(vm => vm.Name);
            Assert.Empty(missing);
        }

        private static string Root([CallerFilePath] string file = null) => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
    }
}
