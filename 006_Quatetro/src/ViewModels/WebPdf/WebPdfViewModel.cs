/*
 * Receives through navigation the path of a PDF resolved by a PdfContainer and keeps it in
 * FileName for the page to bind to.
 */
using MvvmCross.Commands;

namespace Quatetro.ViewModels.WebPdf
{
    public class WebPdfViewModel: Common.BaseViewModel, 
        MvvmCross.ViewModels.IMvxViewModel<WebPdfViewModel.InitParameter>
    {
        public string FileName { get; set; }

        public WebPdfViewModel() { }

        public void Prepare(InitParameter parameter)
        {
            FileName = parameter.FileName;
        }

        public class InitParameter : Joker.ViewModels.IInitParameter
        {
            public string FileName { get; set; }
        }
    }
}
