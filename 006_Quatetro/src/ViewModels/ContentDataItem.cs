/*
 * Holds one label/value row for a data view: a label, one or two value texts, a content kind from
 * the enum below, and flags for click action, loading, image and more values. Most setters raise a
 * property change so bound views update. The value getters fall back to a localized "no answer"
 * text when nothing usable is stored.
 */
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Quatetro.ViewModels
{
    public class ContentDataItem : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Kinds of data a row can show; this class only stores the chosen kind in ContentType.
        /// </summary>
        public enum ContentTypes
        {
            Gender,
            Birthday,
            Address,
            MobilePhone,
            Phone,
            Homepage,
            EMail,
            Quote,
            Breed,
            KennelHomepage,
            Club,
            Association,
            Company,
            Industry,
            TypeOfJob,
            RaceExperience,
            Height_And_Weight,
            Chip_Number,
            Pedigree_Number,
            Pedigree_Association,
            Breed_Umbrella_Organization,
            Breed_Organization,
            Result,
            Show_Score,
            Working_Certificate,
            Health_Results,
            Breeder,
            Father,
            Mother,
            Description,
            LitterDay,
            MatingDay,
            LitterCount,
            Deathday
        }

        private string m_LabelText;
        private string m_ValueText;
        private string m_ValueSecondText;
        private bool m_ShowLoadProgress;
        private bool m_IsImage;
        private bool m_hasMoreValues;

        /// <summary>
        /// Thumbnail and ContentType raise no change notification, so later changes to them are not
        /// pushed to bound views.
        /// </summary>
        public string Thumbnail { get; set; }
        public ContentTypes ContentType { get; set; }
        public string LabelText { get => m_LabelText; set { m_LabelText = value; RaisePropertyChanged(() => LabelText); } }
        public string ValueText {
            get
            {
                // Any null, empty or whitespace-only value, for example "  ", is shown as the
                // localized no-answer text, so a stored blank is never handed to the view.
                if (string.IsNullOrEmpty(m_ValueText) || string.IsNullOrWhiteSpace(m_ValueText))
                {
                    return GlobalTextSource.GetText("content_data_item_no_answer");
                }
                return m_ValueText;
            }
            set { m_ValueText = value; RaisePropertyChanged(() => ValueText); }
        }
        public string ValueSecondText
        {
            get
            {
                // Same fallback as ValueText, applied to the second value.
                if (string.IsNullOrEmpty(m_ValueSecondText) || string.IsNullOrWhiteSpace(m_ValueSecondText))
                {
                    return GlobalTextSource.GetText("content_data_item_no_answer");
                }
                return m_ValueSecondText;
            }
            set { m_ValueSecondText = value; RaisePropertyChanged(() => ValueSecondText); }
        }
        /// <summary>
        /// A new binder is built on every read; it looks texts up in the "global" section of the
        /// "Quatetro" namespace.
        /// </summary>
        public IMvxLanguageBinder GlobalTextSource => new MvxLanguageBinder("Quatetro", "global");

        public ClickActionTypes ClickActionType { get; set; }
        public object Action_Value { get; set; }
        /// <summary>
        /// True for any click action type other than None; it has no setter and raises no change
        /// notification of its own.
        /// </summary>
        public bool HasAction { get => ClickActionType != ClickActionTypes.None; }

        public bool ShowLoadProgress { get => m_ShowLoadProgress; set { m_ShowLoadProgress = value; RaisePropertyChanged(() => ShowLoadProgress); } }

        public bool IsImage { get => m_IsImage; set { m_IsImage = value; RaisePropertyChanged(() => IsImage); } }

        public bool HasMoreValues { get => m_hasMoreValues; set { m_hasMoreValues = value; RaisePropertyChanged(() => HasMoreValues); } }
    }
}
