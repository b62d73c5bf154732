/*
 * Adds two actions to the Studio projects context menu: one opens the MT comparison window and one
 * opens a help page. For the comparison, Execute first checks the session and the project
 * selection. It then calls GetTranslationEngines, which fetches engines from the service and keeps
 * those matching the project's languages. It adds in front the project's cascade providers that
 * GetProjectEngines leaves. It also collects the target files whose language matches an engine,
 * and finally shows the main window bound to both lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MtComparisonTool.Models;
using MtComparisonTool.Service;
using MtComparisonTool.UI;
using MtComparisonTool.Utilities;
using MtComparisonTool.ViewModels;
using Newtonsoft.Json;
using RestSharp;
using Sdl.Core.Globalization;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using Sdl.TranslationStudioAutomation.IntegrationApi.Presentation.DefaultLocations;
using Project = Sdl.ProjectAutomation.Core.Project;

namespace MtComparisonTool.Studio
{
    [Action("MT Comparison", Name = "Compare MT",
         Icon = "Scales",
         Description = "Compare MT")]
    [ActionLayout(
        typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation),
        2, DisplayType.Default, "", true)]
    public class MtComparisonAction : AbstractAction
    {
        /// <summary>
        /// One helper instance, reused for the project controller, engine filtering and icon
        /// lookup.
        /// </summary>
        private readonly HelperMethods _helperMethods = new HelperMethods();

        /// <summary>
        /// Studio does not wait on this method; the window appears only after the awaited engine
        /// request completes.
        /// </summary>
        protected override async void Execute()
        {
            string sessionId = AuthenticationService.GetSessionId();
            var messageWindow = new MessageWindow();
            // Zero selected projects is allowed here; GetTranslationEngines then falls back to the
            // current project.
            var noOfSelectedProjects = _helperMethods.GetProjectController().SelectedProjects.Count();

            if (noOfSelectedProjects > 1)
            {
                // The message window is shown modelessly and closes itself when its view model
                // raises OnConfirm.
                messageWindow.DataContext = new MessageWindowViewModel("error", "Only one project must be selected for MT Comparison");
                messageWindow.Show();
                ((MessageWindowViewModel) messageWindow.DataContext).OnConfirm += () => messageWindow.Close();
            }
            else
            {
                // With a null or empty session id the action ends silently, with no message.
                if (!string.IsNullOrEmpty(sessionId))
                {
                    await GetTranslationEngines(sessionId);
                }
            }
        }

        private async Task GetTranslationEngines(string sessionId)
        {
            var languageFlags = new LanguageFlags();
            var translationEngineService = new TranslationEngineService();
            var enginesResponse = await translationEngineService.GetTranslationEngines(sessionId);

            // The response body is deserialized only on success; otherwise the method returns
            // without any window or message.
            if (enginesResponse.IsSuccessful)
            {

                var enginesCollection =
                    new ObservableCollection<TranslationEngine>();

                var projectController = _helperMethods.GetProjectController();
                
                // Takes the first selected project, or the current project when none is selected,
                // which matches the zero-selection case Execute lets through.
                var currentProject = projectController.SelectedProjects.Any()
                    ? projectController.SelectedProjects.ToList()[0]
                    : projectController.CurrentProject;

                var projectSourceLanguage = currentProject.GetProjectInfo().SourceLanguage;
                var projectTargetLanguages = currentProject.GetProjectInfo().TargetLanguages;

                var mtProjectFiles = new ObservableCollection<MtProjectFile>();
                // Only target-language files are listed, so source files never become
                // MtProjectFile rows.
                var projectFiles = currentProject.GetTargetLanguageFiles();
                var responseEnginesList = JsonConvert.DeserializeObject<TranslationEngineResponse>(enginesResponse.Content);
                var translationProviders = GetProjectEngines(currentProject);

                // GetCorrespondingEngines receives the project's source language and all its
                // target languages, and only the engines it returns are shown.
                var engines = _helperMethods.GetCorrespondingEngines(responseEnginesList.TranslationEngines, projectSourceLanguage, projectTargetLanguages).ToList();

                foreach (var engine in engines)
                {
                    // Each kept engine becomes a display model. Its languages are normalized
                    // through CultureInfo names. EngineName falls back to Type when Label is null
                    // or empty, and the flag URIs come from the culture codes.
                    var engineModel = new TranslationEngine
                    {
                        Id = engine.Id,
                        Type = engine.Type,
                        LanguagePair = engine.LanguagePair,
                        Label = engine.Label,
                        SourceLanguage = new CultureInfo(engine.LanguagePair.SourceCulture).Name,
                        TargetLanguage = new CultureInfo(engine.LanguagePair.TargetCulture).Name,
                        EngineName = string.IsNullOrEmpty(engine.Label)
                            ? engine.Type
                            : engine.Label,
                        IconPath =
                            _helperMethods.GetTranslationEngineImage(engine.Type),
                        SourceLanguageFlagUri = languageFlags.GetImageStudioCodeByLanguageCode(engine.LanguagePair.SourceCulture)
                    };

                    engineModel.TargetLanguageFlagUri = languageFlags.GetImageStudioCodeByLanguageCode(engineModel.LanguagePair.TargetCulture);
                    enginesCollection.Add(engineModel);
                }

                // Keeps one engine per two-letter target prefix: targets de-DE and de-AT both give
                // "de", so only the first of them stays. This runs before project providers are
                // added, because those entries have no LanguagePair.
                var distinctEnginesTargetLanguages = enginesCollection.GroupBy(e => e.LanguagePair.TargetCulture.Substring(0, 2)).Select(group => group.First()).ToList();

                if (translationProviders.Count > 0)
                {
                    foreach (var translationProviderCascadeEntry in translationProviders)
                    {
                        enginesCollection.Insert(0, new TranslationEngine
                        {
                            EngineName = translationProviderCascadeEntry.MainTranslationProvider.Uri.OriginalString.Split(':')[0],
                            Type = "TP",
                            IconPath = _helperMethods.GetTranslationEngineImage("TP"),
                            CascadeEntry = translationProviderCascadeEntry
                        });
                    }
                }
               
                foreach (var engine in distinctEnginesTargetLanguages)
                {
                    // Matches files by the two-letter culture prefix. Because the prefixes are
                    // distinct, each file is added at most once; for example, group "de" takes
                    // both de-DE and de-CH files.
                    var filesForEngineLanguages = projectFiles.Where(f => f.Language.CultureInfo.Name.Substring(0, 2).Equals(engine.LanguagePair.TargetCulture.Substring(0, 2)));
                    foreach (var projectFile in filesForEngineLanguages)
                    {
                        // Source and target fields hold IsoAbbreviation values, and the same
                        // values serve as the codes for the flag lookup below.
                        var mtProjectFile = new MtProjectFile
                        {
                            FileName = projectFile.Name,
                            SourceLanguage = currentProject.GetProjectInfo().SourceLanguage.IsoAbbreviation,
                            TargetLanguage = projectFile.Language.IsoAbbreviation,
                            FilePath = projectFile.LocalFilePath,
                            SourceLanguageCode = currentProject.GetProjectInfo().SourceLanguage.IsoAbbreviation,
                            TargetLanguageCode = projectFile.Language.IsoAbbreviation
                        };

                        mtProjectFile.SourceLanguageFlagUri = languageFlags.GetImageStudioCodeByLanguageCode(mtProjectFile.SourceLanguageCode);
                        mtProjectFile.TargetLanguageFlagUri = languageFlags.GetImageStudioCodeByLanguageCode(mtProjectFile.TargetLanguageCode);

                        mtProjectFiles.Add(mtProjectFile);
                    }
                }

               

                var translationEnginesViewModel = new TranslationEnginesViewModel(enginesCollection);
                var projectFilesViewModel = new SettingsViewModel(mtProjectFiles);
                var mainWindow = new MainWindow()
                {
                    DataContext =  new MainWindowViewModel(translationEnginesViewModel, projectFilesViewModel, sessionId)
                };

                // The search bar view model can only be wired after construction, because it comes
                // from the window's own SearchBar control.
                translationEnginesViewModel.SearchBarViewModel = mainWindow.SearchBar.DataContext as SearchBarViewModel;
                // Lets the modeless WPF window receive keyboard input while hosted in a Windows
                // Forms based application.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(mainWindow);
                mainWindow.Show();
            }


        }

        /// <summary>
        /// Keeps cascade entries whose main provider URI text contains neither "sdltm" nor "bms"
        /// anywhere. The check is a case-sensitive substring test, and kept entries stay in their
        /// configured order.
        /// </summary>
        private List<TranslationProviderCascadeEntry> GetProjectEngines(FileBasedProject project)
        {
            var translationProviderConfiguration = project.GetTranslationProviderConfiguration();
            List<TranslationProviderCascadeEntry> translationProviders =
                translationProviderConfiguration.Entries.Where(
                    entry => !entry.MainTranslationProvider.Uri.OriginalString.Contains("sdltm") &&
                     !entry.MainTranslationProvider.Uri.OriginalString.Contains("bms")
                    ).ToList();

            return translationProviders;
        }
    }

    /// <summary>
    /// Uses the same menu location and order as the compare action; Execute hands a fixed web
    /// address to Process.Start.
    /// </summary>
    [Action("Compare MTHelp", Name = "Compare MT Help",
         Icon = "Question",
         Description = "Help")]
    [ActionLayout(
        typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation),
        2, DisplayType.Default, "", true)]
    public class HelpAction : AbstractAction
    {
        protected override void Execute()
        {
            Process.Start("https://docs.example/w/customer-experience/3317.mt-comparison-tool");
        }
    }
}
