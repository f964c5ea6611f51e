/*
 * Checks that the Android views open for every view model the core project navigates to. It scans
 * the core's source for Navigate calls and matches the names found to view model types in the App
 * assembly. It then navigates to each one in turn, building a parameter object from seed values
 * where needed. Errors come from the presenter's ViewFailed event, so the test reports all failing
 * views together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using Quatetro.Tests.Support;
using Xunit;

namespace Quatetro.Tests.Views
{
    public class ViewLookupTests
    {
        /// <summary>
        /// What of the seed a screen's parameter names.
        /// </summary>
        private static readonly Dictionary<string, object> s_Seed = new Dictionary<string, object>
        {
            ["Member_ID"] = 1002, ["Animal_ID"] = 2001, ["Breed_ID"] = 5001, ["Album_ID"] = 4001, ["News_ID"] = 6001,
            ["Referrer_ID"] = 2001, ["Source_ID"] = 1002, ["SourceID"] = 4001, ["Message_ID"] = 1, ["FileName"] = "ipo.pdf",
        };

        /// <summary>
        /// Every view model that a Navigate call of the core names, as its source writes it, is shown
        /// in its Android view, which opens (layout, bindings, lifecycle) without an error.
        /// </summary>
        [Fact]
        public void EveryViewModelTheCoreNavigatesToOpensItsView()
        {
            var failed = new List<string>();
            // Errors are added to a list rather than thrown, so every failing view is reported;
            // the lock guards the list if the event fires on another thread.
            MvxAndroidViewPresenter.ViewFailed += (viewModel, e) => { lock (failed) failed.Add(viewModel.GetType().Name + ": " + e); };
            TestApp.SignIn("anna");
            // The pattern catches both Navigate<X> and Navigate(typeof(X)); a qualified name such
            // as Foo.BarViewModel keeps only BarViewModel.
            var named = Directory.GetFiles(Path.Combine(Root(), "006_Quatetro", "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Navigate(?:<\s*|\(\s*typeof\(\s*)([\w.]+)"))
                .Select(m => m.Groups[1].Value.Split('.').Last())
                .Distinct()
                .ToList();
            var viewModels = typeof(App).Assembly.GetTypes().Where(t => typeof(IMvxViewModel).IsAssignableFrom(t) && named.Contains(t.Name)).ToList();
            // The counts differ when a name found in the source has no type, or when two types
            // share one name.
            Assert.Equal(named.Count, viewModels.Count);

            foreach (var viewModel in viewModels)
                Navigate(viewModel).Wait();
            Assert.True(failed.Count == 0, string.Join(Environment.NewLine, failed));
        }

        private static Task<bool> Navigate(Type viewModel)
        {
            // Null means the view model takes no parameter; otherwise the first IMvxViewModel<T>
            // argument is used.
            var parameterType = viewModel.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxViewModel<>))?.GetGenericArguments()[0];
            if (parameterType == null)
                return TestApp.Navigation.Navigate(viewModel);
            var parameter = Activator.CreateInstance(parameterType);
            // Only properties named in the seed are set; the others keep their defaults.
            foreach (var property in parameterType.GetProperties().Where(p => s_Seed.ContainsKey(p.Name)))
                property.SetValue(parameter, s_Seed[property.Name]);
            // Single throws unless exactly one Navigate overload has two type arguments.
            var navigate = typeof(IMvxNavigationService).GetMethods().Single(m => m.Name == "Navigate" && m.GetGenericArguments().Length == 2);
            return (Task<bool>)navigate.MakeGenericMethod(viewModel, parameterType).Invoke(TestApp.Navigation, new[] { parameter });
        }

        /// <summary>
        /// Goes two folders up from this file's folder.
        /// </summary>
        private static string Root([CallerFilePath] string file = null) => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
    }
}
