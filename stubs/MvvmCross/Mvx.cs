// Stand-in for MvvmCross 6 (not served here): the static entry point to the IoC container.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; } = new MvxIoCProvider();

        public static T Resolve<T>() where T : class => IoCProvider.Resolve<T>();
    }
}
