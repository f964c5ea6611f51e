// Stand-in for MvvmCross 6 binding (fluent binding sets, data consumers, binding attributes): plain signatures so the Android views compile; nothing is bound.
using System;
using System.Linq.Expressions;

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

    public class MvxFluentBindingDescription<TTarget> where TTarget : class
    {
        public MvxFluentBindingDescription<TTarget> For(Expression<Func<TTarget, object>> targetPropertyPath) => this;
        public MvxFluentBindingDescription<TTarget> To<TSource>(Expression<Func<TSource, object>> sourcePropertyPath) => this;
        public void Apply() { }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath) => this;
        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePropertyPath) => this;
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner) { }
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
            => new MvxFluentBindingDescription<TChildTarget, TSource>();
        public void Apply() { }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget owner)
            where TOwningTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(owner);

        public static MvxFluentBindingDescription<TOwningTarget> CreateBinding<TOwningTarget>(this TOwningTarget owner)
            where TOwningTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescription<TOwningTarget>();
    }
}
