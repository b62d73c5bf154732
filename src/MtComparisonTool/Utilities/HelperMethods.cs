/*
 * Studio-facing helpers: reach the projects controller, narrow a list of engines to those that fit
 * a project's languages, and choose the pack URI of an engine's icon.
 */
using System.Collections.Generic;
using System.Linq;
using MtComparisonTool.Models;
using Sdl.Core.Globalization;
using Sdl.TranslationStudioAutomation.IntegrationApi;

namespace MtComparisonTool.Utilities
{
    public class HelperMethods
    {
        public ProjectsController GetProjectController()
        {
            return SdlTradosStudio.Application.GetController<ProjectsController>();
        }

        // the engines that translate from the project's source language into one of its target languages
        public IEnumerable<TranslationEngine> GetCorrespondingEngines(List<TranslationEngine> engines,
            Language projectSourceLanguage, Language[] projectTargetLanguages)
        {
            // Only the first two characters of each culture name are compared, so regions are
            // ignored: an engine from en-US fits an en-GB project. Where is deferred, so the
            // filter runs on enumeration, and a culture name shorter than two characters then
            // throws ArgumentOutOfRangeException.
            return engines.Where(e =>
                e.LanguagePair.SourceCulture.Substring(0, 2).Equals(projectSourceLanguage.CultureInfo.Name.Substring(0, 2))
                && projectTargetLanguages.Any(t =>
                    e.LanguagePair.TargetCulture.Substring(0, 2).Equals(t.CultureInfo.Name.Substring(0, 2))));
        }

        /// <summary>
        /// Only the exact, case-sensitive type "TP" gets the provider icon; any other value, null
        /// included, gets the Language Cloud icon.
        /// </summary>
        public string GetTranslationEngineImage(string type)
        {
            return "pack://application:,,,/MtComparisonTool;component/Resources/"
                + (type == "TP" ? "TranslationProvider.png" : "LanguageCloud.png");
        }
    }
}
