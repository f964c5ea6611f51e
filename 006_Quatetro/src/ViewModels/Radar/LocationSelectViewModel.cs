/*
 * Declares a view model class that adds no members and only inherits Common.BaseJobViewModel.
 */
namespace Quatetro.ViewModels.Radar {
    public class LocationSelectViewModel : Common.BaseJobViewModel {
    }
}
