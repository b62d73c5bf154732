/*
 * Holds the engines and the list of them that matches the search bar's text. Setting
 * SearchBarViewModel subscribes to its changes, so each edit to the search text raises
 * FilteredEngines, and the getter builds the list anew on each read: a case-insensitive substring
 * match, so "deep" matches "DeepL", and an empty text or no search bar gives all engines. The
 * report reads IsSelected from TranslationEngines, so a selected engine that the filter hides is
 * still used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MtComparisonTool.Models;

namespace MtComparisonTool.ViewModels
{
    public class TranslationEnginesViewModel : ModelBase
    {
        private SearchBarViewModel _searchBarViewModel;

        public TranslationEnginesViewModel(ObservableCollection<TranslationEngine> translationEngines)
        {
            TranslationEngines = translationEngines;
        }

        public ObservableCollection<TranslationEngine> TranslationEngines { get; }

        // the engines that the list shows: those whose name holds the search text
        public List<TranslationEngine> FilteredEngines => TranslationEngines.Where(e =>
            string.IsNullOrEmpty(_searchBarViewModel?.SearchText)
            || e.EngineName.IndexOf(_searchBarViewModel.SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

        public SearchBarViewModel SearchBarViewModel
        {
            get { return _searchBarViewModel; }
            set
            {
                _searchBarViewModel = value;
                _searchBarViewModel.PropertyChanged += (sender, args) => OnPropertyChanged("FilteredEngines");
                OnPropertyChanged("FilteredEngines");
            }
        }
    }
}
