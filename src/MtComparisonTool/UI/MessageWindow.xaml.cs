/*
 * Window code-behind that only builds the layout its XAML defines.
 */
using System.Windows;

namespace MtComparisonTool.UI
{
    public partial class MessageWindow : Window
    {
        public MessageWindow()
        {
            InitializeComponent();
        }
    }
}
