/*
 * Coordinates report creation: for each project file it parses the bilingual content, collects
 * source segments according to the segment-count or range settings, and writes them to a temporary
 * text file. The resulting file descriptions go to TranslationService, which returns translation
 * results per provider, and those results are handed to the injected IReportProvider to write the
 * report. SetupReportProvider must be called before ProvideReport, because the file and provider
 * lists it stores are read during data gathering. The inner provider's ReportComplete event is
 * forwarded to this class's own subscribers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MtComparisonTool.Interfaces;
using MtComparisonTool.Models;
using MtComparisonTool.Service;
using MtComparisonTool.Studio;
using Sdl.FileTypeSupport.Framework.Core.Utilities;
using Sdl.FileTypeSupport.Framework.Core.Utilities.BilingualApi;
using Sdl.FileTypeSupport.Framework.Core.Utilities.IntegrationApi;
using Sdl.FileTypeSupport.Framework.IntegrationApi;

namespace MtComparisonTool.Providers
{
    public class ReportProvider
    {
        #region private fields

        private List<MtProjectFile> _projectFiles;
        private List<TranslationProviderModel> _translationProviderCollection;
        private readonly TranslationService _translationService;
        private readonly IReportProvider _provider;

        #endregion

        public ReportProvider(TranslationService translationService, IReportProvider provider)
        {
            _translationService = translationService;
            _provider = provider;
            // Subscribes once at construction; each further LinkEvents call adds another handler,
            // so completion would be forwarded once per call.
            LinkEvents();
        }

        public void SetupReportProvider(List<TranslationProviderModel> translationProviderCollection,
            List<MtProjectFile> projectFiles)
        {
            _translationProviderCollection = translationProviderCollection;
            _projectFiles = projectFiles;
        }

        public void LinkEvents()
        {
            _provider.ReportComplete +=
                (sender, args) => { ReportComplete?.Invoke(sender, args); };
        }

        public event ReportGenerationEvent.ReportGenerationEventHandler ReportComplete;

        public async Task<string> CreateTextFile(List<CustomSegment> segments, string fileName)
        {
            // delete temp file if already exists
            string txtPath = Path.Combine(Path.GetTempPath(), fileName + ".txt");
            // The writer below opens in append mode, so an old file with the same name is removed
            // first to avoid mixing in earlier content.
            if (File.Exists(txtPath))
            {
                File.Delete(txtPath);
            }

            // asynchronously create a temporary file
            await Task.Run(() =>
            {
                // Writes one source text per line, in segment order, on a thread-pool thread.
                using (StreamWriter sw = new StreamWriter(txtPath, true))
                {
                    foreach (var segment in segments)
                    {
                        sw.WriteLine(segment.SourceText);
                    }
                }
            }).ConfigureAwait(false);

            return txtPath;
        }
        
        // ProvideReport takes data from projects, get translation results and generate report file
        public async Task ProvideReport(string filePath, Settings settings)
        {
            // get data from projects files and set needed properties
            List<TranslationResult> translationResults = await GetReportData(settings).ConfigureAwait(false);

            // create report
            _provider.GenerateReport(translationResults, filePath);
        }

        // GetReportData extract data from studio packages files, save each file in temp folder(if needed),
        // get translation results and merge engine names in single list
        private async Task<List<TranslationResult>> GetReportData(Settings settings)
        {
            // Filled inside the Task.Run body; it is returned only after that task has been
            // awaited.
            List<TranslationResult> reportsDetails = new List<TranslationResult>();
            
            await Task.Run(async () =>
            {
                // get data from projects files
                List<StudioReportFile> studioReportFiles = await ExtractDataFromProjects(_projectFiles, settings).ConfigureAwait(false);

                // extract source segments from project files, get translation results and set TranslationResult
                reportsDetails.AddRange(_translationService.GetTranslationResultsFromTp(studioReportFiles,
                    _translationProviderCollection));
            }).ConfigureAwait(false);

            return reportsDetails;
        }

        // CreateTextFiles list files with source segments
        private async Task<StudioReportFile> CreateTextFilesWithSourceSegments(List<CustomSegment> segments, MtProjectFile projectFile)
        {
            // The name combines file name and target language, e.g. "Doc.docx de-DE", so the same
            // file for different targets gets separate temp files.
            string path = await CreateTextFile(segments, projectFile.FileName + " " + projectFile.TargetLanguage)
                .ConfigureAwait(false);

            return new StudioReportFile
            {
                FileName = projectFile.FileName + " " + projectFile.TargetLanguage,
                FilePath = path,
                TargetLanguageCode = projectFile.TargetLanguageCode,
                SegmentIds = segments.Select(seg => int.TryParse(seg.SegmentId, out int res) ? res : 0).ToList()
            };
        }

        // ExtractDataFromProjects get data from project files - source segments and target language code
        private async Task<List<StudioReportFile>> ExtractDataFromProjects(List<MtProjectFile> projectFiles, Settings settings)
        {
            // One file type manager is shared by all files, which are processed one after another.
            IFileTypeManager fileTypeManager = DefaultFileTypeManager.CreateInstance(true);

            List<StudioReportFile> studioReportFiles = new List<StudioReportFile>();

            foreach (MtProjectFile projectFile in projectFiles)
            {
                List<CustomSegment>  sourceSegments = GetFilteredSourceSegments(fileTypeManager, projectFile, settings);
                studioReportFiles.Add(await CreateTextFilesWithSourceSegments(sourceSegments, projectFile).ConfigureAwait(false));
            }

            return studioReportFiles;
        }

        private List<CustomSegment> GetFilteredSourceSegments(IFileTypeManager manager, MtProjectFile projectFile, Settings settings)
        {
            IMultiFileConverter multiFileConverter =
                manager.GetConverterToDefaultBilingual(projectFile.FilePath, projectFile.FilePath, null);

            MtComparisonContentProcessor mtComparisonContentProcessor = new MtComparisonContentProcessor(projectFile.FileName,
                projectFile.TargetLanguageCode, settings);

            // The content processor collects source segments as the converter parses;
            // SourceSegments holds what was collected so far.
            multiFileConverter.AddBilingualProcessor(new BilingualContentHandlerAdapter(mtComparisonContentProcessor));

            // ParseNext advances in steps, so the loop can stop once enough segments exist; a
            // single step may add several, so the count can exceed NoOfSegments.
            if (settings.IsNoOfSegmentsChecked)
            {
                do
                {
                    if (!multiFileConverter.ParseNext())
                    {
                        break;
                    }

                } while (mtComparisonContentProcessor.SourceSegments.Count < settings.NoOfSegments);
            }
            else if (settings.IsRangeChecked)
            {
                // Stops when IsEndOfRange is true on the Settings object shared with the
                // processor, or when input runs out; the flag is reset afterwards so the next file
                // starts with it cleared.
                do
                {
                    if (!multiFileConverter.ParseNext())
                    {
                        break;
                    }

                } while (!settings.IsEndOfRange);
                settings.IsEndOfRange = false;
            }
            else
            {
                // Without a limit the whole file is parsed in one call.
                multiFileConverter.Parse();
            }

            return mtComparisonContentProcessor.SourceSegments;
        }
    }
}
