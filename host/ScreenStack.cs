// Part of the host program (the start on a machine without Android): the screens the app shows,
// printed, and the typed lines applied to the one on top.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace Quatetro.Host
{
    public class ScreenStack : IMvxViewPresenter
    {
        private readonly List<IMvxViewModel> m_Screens = new List<IMvxViewModel>();
        private readonly TextWriter m_Out;

        /// <summary>
        /// Screens are printed to output; with none they are only kept.
        /// </summary>
        public ScreenStack(TextWriter output)
        {
            m_Out = output;
        }

        public IMvxViewModel Top
        {
            get { lock (m_Screens) return m_Screens.LastOrDefault(); }
        }

        /// <summary>
        /// The screens open now, the one on top last.
        /// </summary>
        public IMvxViewModel[] Shown
        {
            get { lock (m_Screens) return m_Screens.ToArray(); }
        }

        public Task<bool> Show(IMvxViewModel viewModel)
        {
            lock (m_Screens) m_Screens.Add(viewModel);
            Print(viewModel);
            return Task.FromResult(true);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            bool removed;
            lock (m_Screens) removed = m_Screens.Remove(viewModel);
            return Task.FromResult(removed);
        }

        /// <summary>
        /// The paw menu's tabs, as PawMenuBaseView adds them below each signed-in screen.
        /// </summary>
        private static readonly Type[] s_Tabs =
        {
            typeof(ViewModels.News.NewsViewModel), typeof(ViewModels.Contacts.ContactViewModel), typeof(ViewModels.Radar.RadarViewModel),
            typeof(ViewModels.WebPdf.PdfOverviewViewModel), typeof(ViewModels.MoreViewModel)
        };

        /// <summary>
        /// What the device hands the app (see Device), Name=value sets a property, back is the back
        /// key, tab Name taps a tab of the paw menu (News, Contact, Radar, PdfOverview, More),
        /// anything else runs a command or calls a method, of the screen or of an item of its lists.
        /// </summary>
        public void Apply(string line)
        {
            if (Device.Apply(line))
                return;
            var screen = WaitForScreenWith(Regex.Match(line, @"^\w+").Value) ?? throw new InvalidOperationException("no screen");
            if (line == "back")
            {
                // The device's back key goes to the activity on top.
                var activity = Android.App.Instrumentation.Activities.LastOrDefault();
                if (activity != null)
                    activity.OnBackPressed();
                else
                    Close(screen);
                return;
            }
            if (line.StartsWith("tab "))
            {
                var tab = s_Tabs.FirstOrDefault(t => t.Name == line.Substring(4).Trim() + "ViewModel")
                          ?? throw new InvalidOperationException("no tab " + line.Substring(4));
                MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate(tab).Wait();
                return;
            }
            var eq = line.IndexOf('=');
            if (eq > 0)
            {
                var property = Property(screen, line.Substring(0, eq).Trim());
                property.SetValue(screen, Convert(line.Substring(eq + 1).Trim(), property.PropertyType));
                return;
            }
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : null;
            // List[n].Name runs the command or method of the n-th item of a list property.
            object target = screen;
            var name = parts[0];
            var itemName = Regex.Match(name, @"^(\w+)\[(\d+)\]\.(\w+)$");
            if (itemName.Success)
            {
                target = Item(screen, itemName.Groups[1].Value, int.Parse(itemName.Groups[2].Value));
                name = itemName.Groups[3].Value;
            }
            if (target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(target) is ICommand command)
            {
                // CommandName List[n] passes the n-th item of a list property as the argument.
                var itemArgument = argument == null ? Match.Empty : Regex.Match(argument, @"^(\w+)\[(\d+)\]$");
                command.Execute(itemArgument.Success ? Item(screen, itemArgument.Groups[1].Value, int.Parse(itemArgument.Groups[2].Value)) : argument);
                return;
            }
            // MethodName [args...] calls a public method, each argument converted to its parameter's type.
            var arguments = argument == null ? new string[0] : argument.Split(' ');
            var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                             .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length)
                         ?? throw new InvalidOperationException(target.GetType().Name + " has no command or method " + name + " taking " + arguments.Length + " argument(s)");
            var result = method.Invoke(target, method.GetParameters().Select((p, i) => Convert(arguments[i], p.ParameterType)).ToArray());
            if (result is Task task)
                task.Wait();
        }

        /// <summary>
        /// The screen on top, once it has the property or method that a line names: a screen the
        /// app is still opening is waited for (20 s at most), as a user waits to see it.
        /// </summary>
        private IMvxViewModel WaitForScreenWith(string name)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                var screen = Top;
                if (screen == null || name == "back" || name == "tab" || screen.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance).Length > 0 || watch.Elapsed.TotalSeconds > 20)
                    return screen;
                System.Threading.Thread.Sleep(100);
            }
        }

        private static object Item(object screen, string list, int index)
        {
            var items = (Property(screen, list).GetValue(screen) as IEnumerable)?.Cast<object>().ToList()
                        ?? throw new InvalidOperationException(list + " is not a list");
            return index < items.Count ? items[index] : throw new InvalidOperationException(list + " has no item " + index);
        }

        public void Print(IMvxViewModel screen)
        {
            if (screen == null || m_Out == null)
                return;
            var lines = new List<string> { "== " + MvvmCross.Mvx.IoCProvider.Resolve<IMvxViewsContainer>().GetViewType(screen.GetType()).Name + ": " + screen.GetType().Name };
            var commands = new List<string>();
            foreach (var property in screen.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
            {
                if (typeof(ICommand).IsAssignableFrom(property.PropertyType))
                {
                    commands.Add(property.Name);
                    continue;
                }
                object value;
                try { value = property.GetValue(screen); }
                catch (Exception) { continue; }
                lines.Add("  " + property.Name + " = " + Describe(value));
            }
            lines.Add("  commands: " + string.Join(", ", commands));
            lock (m_Out) m_Out.WriteLine(string.Join(Environment.NewLine, lines));
        }

        private static string Describe(object value)
        {
            if (value == null)
                return "null";
            if (value is string text)
                return text.Length > 120 ? text.Substring(0, 120) + "…" : text;
            if (value is IEnumerable items)
            {
                var list = items.Cast<object>().ToList();
                return list.Count + " item(s)" + (list.Count > 0 ? ": " + string.Join("; ", list.Take(3).Select(Item)) : "");
            }
            return value.ToString();
        }

        /// <summary>
        /// A list item as its first plain-text properties.
        /// </summary>
        private static string Item(object item)
        {
            var texts = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType == typeof(string) || p.PropertyType == typeof(int)))
                .Select(p => { try { return p.Name + ":" + p.GetValue(item); } catch (Exception) { return null; } })
                .Where(t => t != null && !t.EndsWith(":"))
                .Take(3);
            return "{" + string.Join(", ", texts) + "}";
        }

        private static PropertyInfo Property(object screen, string name)
            => screen.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
               ?? throw new InvalidOperationException(screen.GetType().Name + " has no " + name);

        private static object Convert(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
