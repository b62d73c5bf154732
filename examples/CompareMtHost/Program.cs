// Plays Trados Studio's part for the plug-in, and no more: opens a stand-in project of the .sdlxliff files
// given on the command line with one translation provider, signs in to Language Cloud, selects the project
// and runs "Compare MT" as Studio does, with the WPF dispatcher that its windows need.
// Usage: CompareMtHost.exe file.sdlxliff [file.sdlxliff ...]
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using MtComparisonTool.Studio;
using Sdl.Core.Globalization;
using Sdl.LanguageCloud.IdentityApi;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi;

namespace CompareMtHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // each .sdlxliff names its source and target language on its <file> element
            var files = args.Select(path => XDocument.Load(path).Root.Elements().First()).ToList();
            var projectFiles = args.Select((path, i) => new ProjectFile(Path.GetFileName(path),
                new Language((string)files[i].Attribute("target-language")), Path.GetFullPath(path))).ToArray();
            var projectInfo = new ProjectInfo
            {
                SourceLanguage = new Language((string)files[0].Attribute("source-language")),
                TargetLanguages = projectFiles.GroupBy(f => f.Language.IsoAbbreviation).Select(g => g.First().Language).ToArray()
            };
            var configuration = new TranslationProviderConfiguration();
            configuration.Entries.Add(new TranslationProviderCascadeEntry(
                new TranslationProviderReference(new Uri("deepltranslationprovider:///"), null), true, false, false));

            LanguageCloudIdentityApi.Instance.AccessToken = "example-session";
            SdlTradosStudio.Application.GetController<ProjectsController>().SelectedProjects =
                new[] { new FileBasedProject(projectInfo, projectFiles, configuration) };

            var application = new Application();
            application.Startup += (sender, e) => new MtComparisonAction().Run();
            application.Run();
        }
    }
}
