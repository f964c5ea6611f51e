/*
 * Holds the state of a video player screen. Prepare reads a navigation parameter in one of two
 * forms. The reference form stores a referrer id, a reference type and a local id, while the
 * object form builds a Video at once from the passed fields. StartPosition is taken in either
 * form. LoadDataAsync turns on autoplay and remote play, and re-raises Video only when a Video
 * object already exists, which in this code happens only in the object form.
 */
namespace Quatetro.ViewModels
{
    using System;
    using System.Threading.Tasks;

    using Joker.ViewModels;
    using Quatetro.Domains;
    using Quatetro.Services.Workflow;
    using Quatetro.ViewModels.Common;
    using MvvmCross.ViewModels;
    
    public class VideoViewModel : BaseJobRefreshViewModel, IMvxViewModel<VideoViewModel.InitParameter>
    {
        /// <summary>
        /// Init_Type decides which group of fields Prepare reads; the fields of the other group are
        /// ignored.
        /// </summary>
        public class InitParameter : IInitParameter {
            public enum InitType {
                FromReference,
                FromObject,
            }

            public InitType Init_Type { get; set; }
            public double StartPosition { get; set; }

            //from reference
            public int Referrer_ID { get; set; }
            public Video.RefTypes Ref_Type { get; set; }
            public int Local_ID { get; set; }

            //from local object
            public String Description { get; set; }
            public String Thumbnail { get; set; }
            public bool IsPremium { get; set; }
            public bool HasAudio { get; set; }
            public String Source { get; set; }
        }

        private string m_VideoError;
		public string VideoError {
            get { return m_VideoError; }
            set { m_VideoError = value; RaisePropertyChanged(() => VideoError); }
		}

        private int m_Referrer_ID;
        private double m_StartPosition;
        private Video.RefTypes m_Ref_Type;
        public int m_Local_ID;
        public double StartPosition {
            get { return m_StartPosition; }
            set { m_StartPosition = value; RaisePropertyChanged(() => StartPosition); }
        }
        private bool m_AutoPlay;
        public bool AutoPlay {
            get { return m_AutoPlay; }
            set { m_AutoPlay = value; RaisePropertyChanged(() => AutoPlay); }
        }
        private bool m_AllowRemotePlay;
        public bool AllowRemotePlay {
            get { return m_AllowRemotePlay; }
            set { m_AllowRemotePlay = value; RaisePropertyChanged(() => AllowRemotePlay); }
        }
        private Video m_Video;
        public Video Video {
            get { return m_Video; }
            set { m_Video = value; RaisePropertyChanged(() => Video); }
        }

        protected IGlobalWorkflowService WorkflowService;

        public VideoViewModel(IGlobalWorkflowService workflowService)
		{
            this.WorkflowService = workflowService;
        }

        public void Prepare(InitParameter parameter) {
            // The field is set directly, so no change notification is raised here; the start
            // position is taken in either form.
            this.m_StartPosition = parameter.StartPosition;
            switch (parameter.Init_Type) {
                case InitParameter.InitType.FromReference:
                    // The reference data is only stored; this code does not use it to build a
                    // Video.
                    this.m_Referrer_ID = parameter.Referrer_ID;
                    this.m_Ref_Type = parameter.Ref_Type;
                    this.m_Local_ID = parameter.Local_ID;
                    break;
                case InitParameter.InitType.FromObject:
                    // The Video is assigned to the field without a notification; LoadDataAsync
                    // raises it later.
                    this.m_Video = new Video() {
                        Description = parameter.Description,
                        HasAudio = parameter.HasAudio,
                        IsPremium = parameter.IsPremium,
                        Source = parameter.Source,
                        Thumbnail = parameter.Thumbnail
                    };
                    break;
                // Any other value leaves both the reference fields and the video unset.
                default:
                    break;
            }
        }

        public override async Task LoadDataAsync(bool IgnoreCache)
        {
            // Both flags are set to true on every load, whichever form was used.
            this.AutoPlay = true;
            this.AllowRemotePlay = true;

            // In the reference form Video stays null, so no notification is raised.
            if (this.m_Video != null) {
                RaisePropertyChanged(() => Video);
            }
        }
	}
}
