using MvvmCross.Plugin.Messenger;
using System;

namespace Quatetro.Utils
{
    /// <summary>
    /// Asks the view model of the given type to reload its data; other view models ignore it.
    /// </summary>
    public class RefreshRequest : MvxMessage
    {
        public Type ViewModelType { get; private set; }

        public RefreshRequest(object sender, Type viewModelType)
            : base(sender)
        {
            this.ViewModelType = viewModelType;
        }
    }
}
