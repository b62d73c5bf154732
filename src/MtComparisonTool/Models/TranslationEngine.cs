/*
 * Display model for one engine row in the comparison window. The compare action fills it in one of
 * two ways. From a service engine it gets Id, Type, Label, LanguagePair, languages and flag URIs.
 * From a project cascade provider it gets Type "TP" and CascadeEntry, while LanguagePair stays
 * null. The constructor starts IsEnabled as true. IsEnabled, IsSelected, EngineName and the two
 * language strings go through OnPropertyChanged on every set, even when the value is the same. The
 * flag URIs, IconPath, Id, Type, Label, LanguagePair and CascadeEntry are plain and raise nothing
 * when changed.
 */
using Sdl.ProjectAutomation.Core;

namespace MtComparisonTool.Models
{
    public class TranslationEngine : ModelBase
    {
        private bool _isSelected;
        private string _engineName;
        private string _sourceLanguage;
        private string _targetLanguage;
        private bool _isEnabled;

        public TranslationEngine()
        {
           _isEnabled = true;
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

      
        

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string EngineName
        {
            get { return _engineName; }
            set
            {
                _engineName = value;
                OnPropertyChanged("EngineName");
            }
        }

        public string SourceLanguage
        {
            get { return _sourceLanguage; }
            set
            {
                _sourceLanguage = value;
                OnPropertyChanged("SourceLanguage");
            }
        }

        public string TargetLanguage
        {
            get { return _targetLanguage; }
            set
            {
                _targetLanguage = value;
                OnPropertyChanged("TargetLanguage");
            }
        }

        public string SourceLanguageFlagUri { get; set; }
        public string TargetLanguageFlagUri { get; set; }

        public string IconPath { get; set; }
        public string Id { get; set; }
        public string Type { get; set; }
        public string Label { get; set; }
        public LanguagePair LanguagePair { get; set; }

        public TranslationProviderCascadeEntry CascadeEntry { get; set; }
    }
}
