using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MtComparisonTool.Interfaces;
using MtComparisonTool.Models;
using MtComparisonTool.Providers;
using MtComparisonTool.Service;
using Newtonsoft.Json;
using OfficeOpenXml;
using Sdl.LanguagePlatform.TranslationMemoryApi;
using Sdl.ProjectAutomation.Core;
using Xunit;

namespace MtComparisonTool.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Every status flag is on and the match percentage is 100, but the JSON object is left
        /// open, so each InlineData that uses it appends its own fields and the closing brace.
        /// </summary>
        private const string AllStatuses = "{IncludeLockedSegments:true,IncludeTranslatedSegments:true,"
            + "IncludeATSegmentsChecked:true,IncludeDraftBelowChecked:true,MatchPercentage:100";

        /// <summary>
        /// The expectations below rest on this file's segments; the assertions show it holds ids 1
        /// to 7 with differing statuses.
        /// </summary>
        private static readonly MtProjectFile SampleFile = new MtProjectFile
        {
            FileName = "sample.sdlxliff",
            FilePath = StandIns.DataFile("sample.sdlxliff"),
            SourceLanguageCode = "en-US",
            TargetLanguage = "de-DE",
            TargetLanguageCode = "de-DE"
        };

        /// <summary>
        /// A "TP" engine over the provider registered for the deepltranslationprovider URI; the
        /// expected rows show that the provider the tests get reverses word order.
        /// </summary>
        private static TranslationProviderModel TpEngine()
        {
            var reference = new TranslationProviderReference(new Uri("deepltranslationprovider:///"), null);
            return new TranslationProviderModel
            {
                Engine = new TranslationEngine
                {
                    EngineName = "deepltranslationprovider",
                    Type = "TP",
                    CascadeEntry = new TranslationProviderCascadeEntry(reference, true, false, false)
                },
                TranslationProvider = TranslationProviderManager.GetTranslationProvider(reference.Uri, reference.State, null)
            };
        }

        [Fact]
        public async Task ReportHoldsEachSegmentTranslatedByEachEngine()
        {
            StandIns.StartServer();
            var lcEngine = JsonConvert.DeserializeObject<TranslationEngineResponse>(
                File.ReadAllText(StandIns.DataFile("engines.json"))).TranslationEngines[0];
            lcEngine.EngineName = lcEngine.Label;
            var reportProvider = new ReportProvider(new TranslationService("session", "en-US"), new ExcelReportProvider());
            string completedPath = null;
            // Captures the path the event reports, to check that ReportComplete fires with the
            // path passed in.
            reportProvider.ReportComplete += (sender, args) => completedPath = args.FilePath;
            reportProvider.SetupReportProvider(
                new List<TranslationProviderModel> { TpEngine(), new TranslationProviderModel { Engine = lcEngine } },
                new List<MtProjectFile> { SampleFile });
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            // Only IncludeATSegmentsChecked is set, so, as in the matching theory case, segments
            // 1, 4 and 7 are translated.
            await reportProvider.ProvideReport(path, new Settings { IncludeATSegmentsChecked = true });

            Assert.Equal(path, completedPath);
            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                var sheet = package.Workbook.Worksheets["en-US -> de-DE"];
                var rows = Enumerable.Range(6, 4)
                    .Select(row => string.Join("|", Enumerable.Range(1, 4).Select(column => sheet.Cells[row, column].Text)));
                Assert.Equal(new[]
                {
                    "Segment number|Source text|deepltranslationprovider|Generic en-de",
                    "1|Open the file|file the Open|OPEN THE FILE",
                    "4|Print two pages|pages two Print|PRINT TWO PAGES",
                    "7|Quit|Quit|QUIT"
                }, rows);
            }
        }

        [Fact]
        public async Task ReportFailsWhenLanguageCloudRefusesTheSession()
        {
            StandIns.StartServer();
            var lcEngine = new TranslationEngine
            {
                EngineName = "Generic en-de",
                LanguagePair = new LanguagePair { TargetCulture = "de-DE" }
            };
            var reportProvider = new ReportProvider(new TranslationService(null, "en-US"), new ResultsOnly());
            reportProvider.SetupReportProvider(new List<TranslationProviderModel> { new TranslationProviderModel { Engine = lcEngine } },
                new List<MtProjectFile> { SampleFile });

            await Assert.ThrowsAsync<InvalidOperationException>(() => reportProvider.ProvideReport(null, new Settings()));
        }

        [Theory]
        [InlineData("{}", "1 7")]
        [InlineData("{IncludeLockedSegments:true}", "1 2 7")]
        [InlineData("{IncludeTranslatedSegments:true}", "1 3 7")]
        [InlineData("{IncludeATSegmentsChecked:true}", "1 4 7")]
        [InlineData("{IncludeDraftBelowChecked:true,MatchPercentage:90}", "1 5 7")]
        [InlineData(AllStatuses + ",IsRangeChecked:true,FromSegment:3,ToSegment:5}", "3 4 5")]
        [InlineData(AllStatuses + ",IsNoOfSegmentsChecked:true,NoOfSegments:3}", "1 2 3")]
        [InlineData(AllStatuses + ",IsNoOfCharactersChecked:true,NoOfCharacters:30}", "1 2 7")]
        public async Task SettingsChooseTheSegments(string settings, string segmentIds)
        {
            var results = new ResultsOnly();
            var reportProvider = new ReportProvider(new TranslationService(null, "en-US"), results);
            reportProvider.SetupReportProvider(new List<TranslationProviderModel> { TpEngine() },
                new List<MtProjectFile> { SampleFile });

            await reportProvider.ProvideReport(null, JsonConvert.DeserializeObject<Settings>(settings));

            // Single() requires exactly one result, which matches one engine times one file.
            Assert.Equal(segmentIds, string.Join(" ", results.TranslationResults.Single().TranslatedSegments.Select(s => s.SegmentId)));
        }

        [Fact]
        public void ReportSaysWhenAFileHasNoTranslations()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var engine = new EngineMappingDetails { EngineName = "TP", SourceLanguageCode = "en-US", TargetLanguageCode = "de-DE" };
            var austrianEngine = new EngineMappingDetails { EngineName = "TP", SourceLanguageCode = "en-US", TargetLanguageCode = "de-AT" };
            var segment = new CustomSegment { SegmentId = "1", SourceText = "Quit", Translation = "Beenden", EngineName = "TP" };

            // The first two results share the file and engine name but differ in target, de-DE
            // against de-AT. The third shares the de-DE target with the empty one but has another
            // file name.
            new ExcelReportProvider().GenerateReport(new List<TranslationResult>
            {
                new TranslationResult { FileName = "sample.sdlxliff", Engine = engine, TranslatedSegments = new List<CustomSegment>() },
                new TranslationResult { FileName = "sample.sdlxliff", Engine = austrianEngine, TranslatedSegments = new List<CustomSegment> { segment } },
                new TranslationResult { FileName = "old sample.sdlxliff", Engine = engine, TranslatedSegments = new List<CustomSegment> { segment } }
            }, path);

            // each regional variant keeps to its own sheet, and each file to its own table
            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                // Row 7, column 1 of the de-DE sheet holds the message for the empty result, and
                // row 7, column 3 of the de-AT sheet holds its translation.
                Assert.Equal("No translation results", package.Workbook.Worksheets["en-US -> de-DE"].Cells[7, 1].Text);
                Assert.Equal("Beenden", package.Workbook.Worksheets["en-US -> de-AT"].Cells[7, 3].Text);
            }
        }

        /// <summary>
        /// Keeps the results in memory instead of writing a file. The event accessors drop every
        /// handler, so ReportComplete never reaches a subscriber, and filePath is ignored, which
        /// lets tests pass null.
        /// </summary>
        private class ResultsOnly : IReportProvider
        {
            public List<TranslationResult> TranslationResults { get; private set; }

            public event ReportGenerationEvent.ReportGenerationEventHandler ReportComplete
            {
                add { }
                remove { }
            }

            public void GenerateReport(List<TranslationResult> translationResults, string filePath)
            {
                TranslationResults = translationResults;
            }
        }
    }
}
