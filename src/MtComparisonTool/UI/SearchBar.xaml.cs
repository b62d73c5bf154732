/*
 * User control code-behind that only builds its XAML-defined layout.
 */
using System.Windows.Controls;

namespace MtComparisonTool.UI
{
    public partial class SearchBar : UserControl
    {
        public SearchBar()
        {
            InitializeComponent();
        }
    }
}
