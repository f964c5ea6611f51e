// Stand-in for Android's layout inflation (part of the Xamarin.Android host, not served here): builds
// the view tree of a layout XML that ships with the app, one object per element, as Android does.
// The layouts are embedded in the part's assembly as "layout/<name>.xml"; the ids come from the
// parts' Resource classes. Views draw nothing and MvxBind attributes stay unapplied.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    internal static class LayoutXml
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly object s_Lock = new object();
        // By layout id: the assembly and the name of the embedded layout file.
        private static Dictionary<int, (Assembly Assembly, string File)> s_Layouts;
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<(string, Type), Type> s_Classes = new System.Collections.Concurrent.ConcurrentDictionary<(string, Type), Type>();
        private static Dictionary<string, int> s_LayoutIds;
        private static Dictionary<string, int> s_Ids;

        public static View Inflate(Context context, int resource, ViewGroup root, bool attachToRoot)
        {
            Load();
            if (!s_Layouts.TryGetValue(resource, out var layout))
                throw new InflateException("no layout with id 0x" + resource.ToString("x"));
            XElement element;
            using (var stream = layout.Assembly.GetManifestResourceStream(layout.File))
                element = XDocument.Load(stream).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(context, element, root);
                return root;
            }
            var view = Create(context, element);
            // When root is given but attachToRoot is false, Android still uses root to make the
            // new view's layout parameters; here root is then ignored.
            AddChildren(context, element, view as ViewGroup);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private static void AddChildren(Context context, XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "include")
                {
                    var name = ((string)child.Attribute("layout")).Split('/').Last();
                    var before = parent.ChildCount;
                    Inflate(context, s_LayoutIds[name.ToLowerInvariant()], parent, true);
                    var id = (string)child.Attribute(AndroidNs + "id");
                    // Only the include's android:id is carried over to the included root; Android
                    // also applies the include's layout_ attributes.
                    if (id != null && parent.ChildCount > before)
                        parent.GetChildAt(before).Id = IdOf(id);
                    continue;
                }
                var view = Create(context, child);
                if (view is ViewGroup group)
                    AddChildren(context, child, group);
                parent.AddView(view);
            }
        }

        private static View Create(Context context, XElement element)
        {
            var type = ViewType(element.Name.LocalName);
            var attrs = new XmlAttributeSet(element);
            // Android throws InflateException for a view class it cannot find or construct; this
            // stub puts an empty FrameLayout in its place, as it also does when the class has none
            // of the three constructors tried.
            var view = (type == null ? null : Construct(type, context, attrs)) ?? new Widget.FrameLayout(context);
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
                view.Id = IdOf(id);
            if (element.Name.LocalName == "fragment" && context is Android.App.Activity activity)
            {
                var fragmentType = ClassNamed((string)element.Attribute(AndroidNs + "name"), typeof(Android.App.Fragment));
                if (fragmentType != null)
                    activity.FragmentManager.Add(view.Id, (Android.App.Fragment)Activator.CreateInstance(fragmentType));
            }
            var visibility = (string)element.Attribute(AndroidNs + "visibility");
            if (visibility == "gone")
                view.Visibility = ViewStates.Gone;
            else if (visibility == "invisible")
                view.Visibility = ViewStates.Invisible;
            return view;
        }

        // Framework names are widgets of the platform; full names are classes of the app and its
        // libraries. An element whose class no assembly here holds (or a <fragment>) stands as
        // an empty frame.
        private static Type ViewType(string name)
        {
            if (!name.Contains('.'))
            {
                var platform = typeof(View).Assembly;
                return new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }
                    .Select(ns => platform.GetType(ns + name)).FirstOrDefault(t => t != null);
            }
            return ClassNamed(name, typeof(View));
        }

        // A class of the app or a library by its Java name (its [Register] name) or its full name,
        // looked up once.
        private static Type ClassNamed(string name, Type baseType)
        {
            return s_Classes.GetOrAdd((name, baseType), key => AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .Where(t => baseType.IsAssignableFrom(t))
                .FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)
                                     || t.GetCustomAttribute<Runtime.RegisterAttribute>(false)?.Name?.Replace('/', '.') == name));
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static View Construct(Type type, Context context, IAttributeSet attrs)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var withAttrs = type.GetConstructor(flags, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            if (withAttrs != null)
                return (View)Invoke(withAttrs, context, attrs);
            var withStyle = type.GetConstructor(flags, null, new[] { typeof(Context), typeof(IAttributeSet), typeof(int) }, null);
            if (withStyle != null)
                return (View)Invoke(withStyle, context, attrs, 0);
            var plain = type.GetConstructor(flags, null, new[] { typeof(Context) }, null);
            return plain == null ? null : (View)Invoke(plain, context);
        }

        private static object Invoke(ConstructorInfo constructor, params object[] args)
        {
            try { return constructor.Invoke(args); }
            catch (TargetInvocationException e) { throw new InflateException("error inflating class " + constructor.DeclaringType.FullName, e.InnerException); }
        }

        public static int IdOf(string reference)
        {
            var name = reference.Split('/').Last();
            if (reference.StartsWith("@android:"))
                return (int)typeof(Android.Resource.Id).GetField(char.ToUpperInvariant(name[0]) + name.Substring(1))?.GetValue(null);
            Load();
            return s_Ids.TryGetValue(name, out var id) ? id : throw new InflateException("no id " + name);
        }

        // The app's own resource classes first, then those of the libraries it references, as the
        // app's build merges them.
        private static void Load()
        {
            lock (s_Lock)
            {
                if (s_Layouts != null)
                    return;
                var layouts = new Dictionary<int, (Assembly, string)>();
                var layoutIds = new Dictionary<string, int>();
                var ids = new Dictionary<string, int>();
                foreach (var assembly in AppAssemblies())
                {
                    var files = assembly.GetManifestResourceNames();
                    foreach (var resource in Types(assembly).Where(t => t.Name == "Resource" && !t.IsNested))
                    {
                        foreach (var field in Constants(resource, "Layout"))
                        {
                            var value = (int)field.GetValue(null);
                            var file = files.FirstOrDefault(n => string.Equals(n, "layout/" + field.Name + ".xml", StringComparison.OrdinalIgnoreCase));
                            if (!layouts.ContainsKey(value) && file != null)
                            {
                                layouts[value] = (assembly, file);
                                if (!layoutIds.ContainsKey(field.Name.ToLowerInvariant()))
                                    layoutIds[field.Name.ToLowerInvariant()] = value;
                            }
                        }
                        foreach (var field in Constants(resource, "Id"))
                            if (!ids.ContainsKey(field.Name))
                                ids[field.Name] = (int)field.GetValue(null);
                    }
                }
                s_Ids = ids;
                s_LayoutIds = layoutIds;
                s_Layouts = layouts;
            }
        }

        private static IEnumerable<FieldInfo> Constants(Type resource, string kind)
            => resource.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)) ?? Enumerable.Empty<FieldInfo>();

        private static IEnumerable<Assembly> AppAssemblies()
        {
            var app = Android.App.Application.Context.GetType().Assembly;
            var seen = new List<Assembly>();
            var queue = new Queue<Assembly>(new[] { app });
            while (queue.Count > 0)
            {
                var assembly = queue.Dequeue();
                if (seen.Contains(assembly))
                    continue;
                seen.Add(assembly);
                foreach (var reference in assembly.GetReferencedAssemblies().Where(r => !r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard"))
                {
                    try { queue.Enqueue(Assembly.Load(reference)); }
                    catch (Exception) { }
                }
            }
            return seen;
        }

        // The element's attributes, as a view's constructor gets them.
        private sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            public XmlAttributeSet(XElement element) { Element = element; }
            public XElement Element { get; }
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message, System.Exception inner = null) : base(message, inner) { }
    }
}
