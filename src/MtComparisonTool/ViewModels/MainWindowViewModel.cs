/*
 * Backs the main window. CreateReportCommand runs CreateReport, which gathers the selected engines
 * and files, asks where to save the workbook, turns each engine into a TranslationProviderModel
 * and hands them to a ReportProvider together with the current Settings. The result comes back
 * through ReportComplete, whose handler is attached before the report starts, and every outcome is
 * shown to the user in a MessageWindow. The session id from the constructor goes to the
 * TranslationService for Language Cloud calls.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using MtComparisonTool.Models;
using MtComparisonTool.Providers;
using MtComparisonTool.Service;
using MtComparisonTool.UI;
using Sdl.LanguagePlatform.TranslationMemoryApi;

namespace MtComparisonTool.ViewModels
{
    public class MainWindowViewModel
    {
        private readonly string _sessionId;

        public MainWindowViewModel(TranslationEnginesViewModel enginesViewModel, SettingsViewModel settingsViewModel,
            string sessionId)
        {
            EnginesViewModel = enginesViewModel;
            SettingsViewModel = settingsViewModel;
            _sessionId = sessionId;
            CreateReportCommand = new RelayCommand(CreateReport);
        }

        public TranslationEnginesViewModel EnginesViewModel { get; }
        public SettingsViewModel SettingsViewModel { get; }
        public ICommand CreateReportCommand { get; }

        /// <summary>
        /// As a command handler it returns nothing that a caller can await, so a failure of the
        /// report is caught and shown here.
        /// </summary>
        private async void CreateReport()
        {
            var engines = EnginesViewModel.TranslationEngines.Where(e => e.IsSelected).ToList();
            var files = SettingsViewModel.ProjectFiles.Where(f => f.IsSelected).ToList();
            // Without at least one engine and one file, the user gets a warning and no save dialog
            // is shown.
            if (!engines.Any() || !files.Any())
            {
                ShowMessage("warning", "Please choose at least one engine and one file");
                return;
            }

            var saveFileDialog = new SaveFileDialog { Filter = "Excel files (*.xlsx)|*.xlsx", FileName = "MT Comparison.xlsx" };
            // ShowDialog returns null or false when the dialog is cancelled or closed, and then no
            // report is made.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            // a "TP" engine translates through the project's translation provider
            var translationProviderModels = engines.Select(e => new TranslationProviderModel
            {
                Engine = e,
                TranslationProvider = e.CascadeEntry == null
                    ? null
                    : TranslationProviderManager.GetTranslationProvider(e.CascadeEntry.MainTranslationProvider.Uri,
                        e.CascadeEntry.MainTranslationProvider.State, null)
            }).ToList();

            // The source language of the first selected file is used for every file of the report.
            var reportProvider = new ReportProvider(new TranslationService(_sessionId, files[0].SourceLanguageCode),
                new ExcelReportProvider());
            ReportGenerationEvent.ReportGenerationEventArgs report = null;
            // The handler keeps the event's arguments, which are read only after ProvideReport has
            // finished.
            reportProvider.ReportComplete += (sender, args) => report = args;
            // The engines and files are set here, before ProvideReport runs.
            reportProvider.SetupReportProvider(translationProviderModels, files);
            try
            {
                await reportProvider.ProvideReport(saveFileDialog.FileName, SettingsViewModel.Settings);
            }
            catch (Exception ex)
            {
                ShowMessage("error", "The report could not be created: " + ex.Message);
                return;
            }

            ShowMessage("info", report.IsNewName
                ? "The old report was in use, so the report was written to " + report.FilePath
                : "The report was written to " + report.FilePath);
        }

        /// <summary>
        /// The window is shown without blocking, so this returns at once; its OK command closes it.
        /// </summary>
        private static void ShowMessage(string type, string message)
        {
            var messageWindowViewModel = new MessageWindowViewModel(type, message);
            var messageWindow = new MessageWindow { DataContext = messageWindowViewModel };
            messageWindowViewModel.OnConfirm += () => messageWindow.Close();
            messageWindow.Show();
        }
    }
}
