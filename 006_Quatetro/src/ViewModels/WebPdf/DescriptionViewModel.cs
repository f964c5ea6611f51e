/*
 * Shows the details page for one purchasable rules document. Before navigating here,
 * PdfOverviewViewModel puts the matching PdfContainer into the global workflow store under
 * "in-app-billing", then passes name, description, price and image URL in an InitParameter.
 * Prepare copies the parameter into bindable properties and reads that container back. The caption
 * properties ask the language service for their text on every read, using this class's name as the
 * section.
 */
using Quatetro.Services;
using Quatetro.Services.Workflow;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.Commands;

namespace Quatetro.ViewModels.WebPdf
{
    public class DescriptionViewModel: BaseViewModel,
        MvvmCross.ViewModels.IMvxViewModel<DescriptionViewModel.InitParameter>
    {
        private string _name;
        private string _description;
        private string _price;
        /// <summary>
        /// Both services are resolved from the MvvmCross IoC container when the instance is
        /// created, so they must be registered before navigation reaches this view model.
        /// </summary>
        private ILangService _langService = Mvx.IoCProvider.Resolve<ILangService>();
        private IGlobalWorkflowService _workflowService = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
        /// <summary>
        /// Set in Prepare from the workflow store; keeps its previous value when nothing is stored
        /// under "in-app-billing".
        /// </summary>
        private PdfContainer _container;
        private string _descriptionImageUrl;

        public DescriptionViewModel() { }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }
        public string Price
        {
            get { return _price; }
            set
            {
                _price = value;
                RaisePropertyChanged(() => Price);
            }
        }
        public PdfContainer Container
        {
            get { return _container; }
            set
            {
                _container = value;
                RaisePropertyChanged(() => Container);
            }
        }
        public string DescriptionLbl
        {
            // The getter calls the language service each time it is read, with the text key, this
            // class's name and "Quatetro".
            get { return _langService.GetText("descriptionCaption", typeof(DescriptionViewModel).Name, "Quatetro"); }
        }
        public string PriceLbl
        {
            get { return _langService.GetText("priceCaption", typeof(DescriptionViewModel).Name, "Quatetro"); }
        }
        public string FeatureCaptionLbl
        {
            get { return _langService.GetText("feature_title", typeof(DescriptionViewModel).Name, "Quatetro"); }
        }
        public string FeatureSearchLbl
        {
            get { return _langService.GetText("feature_search", typeof(DescriptionViewModel).Name, "Quatetro"); }
        }
        public string FeatureBookmarkLbl
        {
            get { return _langService.GetText("feature_bookmark", typeof(DescriptionViewModel).Name, "Quatetro"); }
        }
        public string FeatureContentLbl
        {
            get { return _langService.GetText("feature_content", typeof(DescriptionViewModel).Name, "Quatetro"); }
        }
        public string DescriprionImageUrl
        {
            get { return _descriptionImageUrl; }
            set
            {
                _descriptionImageUrl = value;
                RaisePropertyChanged(() => DescriprionImageUrl);
            }
        }

		public void Prepare(InitParameter parameter)
        {
            // A null parameter leaves the four text properties unset, but the container lookup
            // below still runs.
            if (parameter != null)
            {
                Name = parameter.Name;
                Description = parameter.Description;
                Price = parameter.Price;
                DescriprionImageUrl = parameter.DescriptionImageUrl;
            }

            // HasItemFrom guards the read, so GetItem is only called once an entry under that key
            // is present.
            if (_workflowService.HasItemFrom("in-app-billing"))
            {
                Container = _workflowService.GetItem<PdfContainer>("in-app-billing").Data;
            }
        }

        /// <summary>
        /// Navigation payload filled by PdfOverviewViewModel.ShowDescription, which has already
        /// removed " (working-dog)" from the name and line breaks from the description.
        /// </summary>
        public class InitParameter : Joker.ViewModels.IInitParameter
        {
            public string Name { get; set; }
            public string Description { get; set; }
            public string Price { get; set; }
            public string DescriptionImageUrl { get; set; }
        }
    }
}
