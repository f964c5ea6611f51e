// Stand-in for MvvmCross 6 binding (fluent binding sets, data consumers, binding attributes): a small
// working replacement for the members the views call. A binding sets its target from the view
// model when it is applied and again whenever a property on its source path changes, one way.
// MvxBind attributes in layouts stay unapplied.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace MvvmCross.Base
{
    public interface IMvxDataConsumer { object DataContext { get; set; } }
}

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default, TwoWay, OneWay }
}

namespace MvvmCross.Binding.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MvxSetToNullAfterBindingAttribute : Attribute { }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext : MvvmCross.Base.IMvxDataConsumer { }

    public interface IMvxBindingContextOwner { IMvxBindingContext BindingContext { get; set; } }

    public class MvxBindingContext : IMvxBindingContext
    {
        /// <summary>
        /// A plain property here: bindings read it only when applied, so one applied while it is
        /// null never updates, and a later assignment rebinds nothing; MvvmCross updates all its
        /// bindings when it changes.
        /// </summary>
        public object DataContext { get; set; }
    }

    public class MvxFluentBindingDescription<TTarget> where TTarget : class
    {
        private readonly IMvxBindingContextOwner m_Owner;
        private LambdaExpression m_Target;
        private LambdaExpression m_Source;

        internal MvxFluentBindingDescription(IMvxBindingContextOwner owner) { m_Owner = owner; }

        public MvxFluentBindingDescription<TTarget> For(Expression<Func<TTarget, object>> targetPropertyPath) { m_Target = targetPropertyPath; return this; }
        public MvxFluentBindingDescription<TTarget> To<TSource>(Expression<Func<TSource, object>> sourcePropertyPath) { m_Source = sourcePropertyPath; return this; }
        public void Apply() => new MvxPropertyBinding(m_Owner.BindingContext?.DataContext, MvxPropertyBinding.Path(m_Source), m_Owner, MvxPropertyBinding.Path(m_Target)).Apply();
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        private readonly TTarget m_Target;
        private LambdaExpression m_TargetPath;
        private LambdaExpression m_SourcePath;

        internal MvxFluentBindingDescription(TTarget target) { m_Target = target; }

        /// <summary>
        /// For is needed here, since the target path would otherwise stay empty; MvvmCross falls
        /// back to the target's default binding property.
        /// </summary>
        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath) { m_TargetPath = targetPropertyPath; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePropertyPath) { m_SourcePath = sourcePropertyPath; return this; }
        internal MvxPropertyBinding Create(object source) => new MvxPropertyBinding(source, MvxPropertyBinding.Path(m_SourcePath), m_Target, MvxPropertyBinding.Path(m_TargetPath));
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget m_Owner;
        private readonly List<Func<object, MvxPropertyBinding>> m_Bindings = new List<Func<object, MvxPropertyBinding>>();

        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner) { m_Owner = bindingContextOwner; }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            m_Bindings.Add(description.Create);
            return description;
        }

        public void Apply()
        {
            foreach (var binding in m_Bindings)
                binding(m_Owner.BindingContext?.DataContext).Apply();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget owner)
            where TOwningTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(owner);

        public static MvxFluentBindingDescription<TOwningTarget> CreateBinding<TOwningTarget>(this TOwningTarget owner)
            where TOwningTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescription<TOwningTarget>(owner);
    }

    /// <summary>
    /// One binding: the value at the end of the source path is written to the target's property;
    /// each object on the path that notifies changes is followed.
    /// </summary>
    internal sealed class MvxPropertyBinding
    {
        private readonly object m_Source;
        private readonly string[] m_SourcePath;
        private readonly object m_Target;
        private readonly string[] m_TargetPath;
        private readonly List<INotifyPropertyChanged> m_Followed = new List<INotifyPropertyChanged>();

        public MvxPropertyBinding(object source, string[] sourcePath, object target, string[] targetPath)
        {
            m_Source = source;
            m_SourcePath = sourcePath;
            m_Target = target;
            m_TargetPath = targetPath;
        }

        public static string[] Path(LambdaExpression expression)
        {
            var names = new List<string>();
            var body = expression?.Body;
            while (body is UnaryExpression unary)
                body = unary.Operand;
            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }
            return names.ToArray();
        }

        public void Apply()
        {
            if (m_Source == null)
                return;
            Update();
        }

        private void Update()
        {
            object value = m_Source;
            lock (m_Followed)
            {
                foreach (var followed in m_Followed)
                    followed.PropertyChanged -= OnPropertyChanged;
                m_Followed.Clear();
                foreach (var name in m_SourcePath)
                {
                    if (value == null)
                        break;
                    if (value is INotifyPropertyChanged notifying)
                    {
                        notifying.PropertyChanged += OnPropertyChanged;
                        m_Followed.Add(notifying);
                    }
                    value = Find(value.GetType(), name)?.GetValue(value);
                }
            }
            object target = m_Target;
            for (var i = 0; i < m_TargetPath.Length - 1 && target != null; i++)
                target = Find(target.GetType(), m_TargetPath[i])?.GetValue(target);
            var property = target == null ? null : Find(target.GetType(), m_TargetPath[m_TargetPath.Length - 1]);
            if (property == null || !property.CanWrite)
                return;
            if (value != null && !property.PropertyType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            if (value == null && property.PropertyType.IsValueType)
                value = Activator.CreateInstance(property.PropertyType);
            property.SetValue(target, value);
        }

        // The most derived property of that name (a view may hide its base's ViewModel).
        private static PropertyInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || Array.IndexOf(m_SourcePath, e.PropertyName) >= 0)
                Update();
        }
    }
}
