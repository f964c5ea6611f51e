/*
 * A screen model with nothing beyond what BaseViewModel provides.
 */
using Joker.Job;
using Quatetro.Services.Network;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using MvvmCross;

namespace Quatetro.ViewModels
{
    public class LogViewModel : BaseViewModel
    {
        public LogViewModel()
        {
        }
    }
}
