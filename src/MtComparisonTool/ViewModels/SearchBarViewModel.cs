/*
 * Holds the engine search text and raises PropertyChanged on each change, which refreshes the
 * filtered engine list.
 */
using MtComparisonTool.Models;

namespace MtComparisonTool.ViewModels
{
    public class SearchBarViewModel : ModelBase
    {
        private string _searchText;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }
    }
}
