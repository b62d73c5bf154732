/*
 * Row for one project target file in the settings list, which the compare action fills with name,
 * path, ISO language abbreviations and flag URIs. Only IsSelected reports changes through
 * OnPropertyChanged, and it does so on every set, even when the value is the same. The other
 * properties are plain, so changing them later raises nothing.
 */
namespace MtComparisonTool.Models
{
    public class MtProjectFile : ModelBase
    {
        private bool _isSelected;


        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string SourceLanguageFlagUri {get; set; }

        public string TargetLanguageFlagUri { get; set; }

        public string FileName { get; set; }

        public string SourceLanguage { get; set; }

        public string TargetLanguage { get; set; }

        public string FilePath { get; set; }
        public string SourceLanguageCode { get; set; }
        public string TargetLanguageCode { get; set; }
    }
}
