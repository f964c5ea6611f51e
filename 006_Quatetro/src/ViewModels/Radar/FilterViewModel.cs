/*
 * Declares a view model class that adds no members of its own and only inherits BaseJobViewModel.
 */
using Quatetro.Domains;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;

namespace Quatetro.ViewModels.Radar {
    public class FilterViewModel : BaseJobViewModel {
    }
}
