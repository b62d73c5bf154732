/*
 * Holds the project files offered for the report and a single Settings object; the main window
 * reads the selected files and these settings when it makes a report.
 */
using System.Collections.ObjectModel;
using MtComparisonTool.Models;

namespace MtComparisonTool.ViewModels
{
    public class SettingsViewModel
    {
        public SettingsViewModel(ObservableCollection<MtProjectFile> projectFiles)
        {
            ProjectFiles = projectFiles;
        }

        public ObservableCollection<MtProjectFile> ProjectFiles { get; }

        // edited by the window's controls
        public Settings Settings { get; } = new Settings();
    }
}
