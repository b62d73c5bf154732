/*
 * Writes translation results to an Excel workbook with one worksheet per target language and,
 * inside each sheet, one table per source file, with rows for segments and one column per engine.
 * GenerateReport drives the public helpers in a fixed order: file-name row, header row, table
 * body, then the title rows at the top. Each helper finds where to write from the sheet's current
 * used range (Dimension), so they must be called in that order, and each saves the package after
 * writing. When the workbook is finished, ReportComplete reports the path used and whether it had
 * to be renamed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NLog;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using MtComparisonTool.Helpers;
using MtComparisonTool.Interfaces;
using MtComparisonTool.Models;

namespace MtComparisonTool.Providers
{
    public class ExcelReportProvider : IReportProvider
    {
        private readonly Logger _logger = Log.GetLogger();

        public event ReportGenerationEvent.ReportGenerationEventHandler ReportComplete;

        public void GenerateReport(List<TranslationResult> translationResults, string filePath)
        {
            bool isNewName;
            // May change the path: if an existing file cannot be deleted, a "(new)" name is used
            // and isNewName is set for the completion event.
            filePath = GetAvailableFileName(filePath, out isNewName);

            // for better visualisation in report order reportsDetails by target language
            translationResults = translationResults.OrderBy(s => s.Engine.TargetLanguageCode).ToList();

            // One engine entry per target language, taken from its first result, supplies the
            // language codes for the worksheet name.
            List<EngineMappingDetails> reportEngines =
                translationResults
                    .GroupBy(r => r.Engine.TargetLanguageCode)
                    .Select(gr => gr.First().Engine)
                    .ToList();

            using (ExcelPackage xlPackage = CreateExcelPackage(filePath))
            {
                foreach (var engine in reportEngines)
                {
                    var worksheet = CreateWorksheetForReport(xlPackage,
                        engine.SourceLanguageCode + " -> " + engine.TargetLanguageCode);

                    // Distinct file names for this target language; each becomes its own table on
                    // the sheet.
                    IEnumerable<string> files = translationResults.Where(rep =>
                        rep.Engine.TargetLanguageCode.Equals(engine.TargetLanguageCode,
                            StringComparison.OrdinalIgnoreCase)).Select(rep => rep.FileName).Distinct();

                    List<string> engineNames = new List<string>();
                    foreach (string file in files)
                    {
                        AddFileName(xlPackage, worksheet, file);
                        List<TranslationResult> reportDetails = translationResults.Where(r =>
                                r.Engine.TargetLanguageCode.Equals(
                                    engine.TargetLanguageCode,
                                    StringComparison.OrdinalIgnoreCase) && r.FileName.Equals(file))
                            .ToList();
                        // Engine names come from this file's results only, so different tables on
                        // one sheet can have different engine columns.
                        engineNames = GetDistinctEnginesNames(reportDetails);
                        AddTableHeader(xlPackage, worksheet, engineNames);
                        PopulateReportTable(xlPackage, worksheet, reportDetails);
                    }

                    // Written last because rows 1 and 2 are left free by AddFileName; the title is
                    // merged across segment number, source text and the engines of the last file
                    // processed, e.g. two engines give a width of 4.
                    CreateReportHeader(xlPackage, worksheet, engineNames.Count + 2);
                }
            }

            ReportComplete?.Invoke(this, new ReportGenerationEvent.ReportGenerationEventArgs(filePath, isNewName));
        }

        // create file name row
        public void AddFileName(ExcelPackage excelPackage, ExcelWorksheet worksheet, string fileName)
        {
            // An empty sheet counts as ending at row 2, so the first file name lands on row 4 and
            // rows 1–2 stay free for the report header; a sheet ending at row 10 puts the name on
            // row 12.
            int lastRow = worksheet.Dimension?.End.Row ?? 2;
            worksheet.Cells[lastRow + 2, 1].Value = "File name";
            worksheet.Cells[lastRow + 2, 1].Style.Font.Size = 14;
            worksheet.Cells[lastRow + 2, 1].Style.Font.Bold = true;
            worksheet.Cells[lastRow + 2, 2].Value = fileName;
            worksheet.Cells[lastRow + 2, 2].Style.Font.Color.SetColor(Color.FromArgb(78, 168, 146));
            worksheet.Cells[lastRow + 2, 2].Style.Font.Bold = true;
            excelPackage.Save();
        }

        // table names setting
        public void AddTableHeader(ExcelPackage excelPackage, ExcelWorksheet worksheet, List<string> engineNames)
        {
            int initRow;
            int initColumn = 1;

            // add table names
            if (worksheet.Dimension != null)
            {
                // Skips one row so a blank line separates the file-name row from the table header.
                initRow = worksheet.Dimension.End.Row + 2;
            }
            else
            {
                initRow = 1;
            }

            worksheet.Cells[initRow, initColumn].Value = "Segment number";
            worksheet.Cells[initRow, initColumn].Style.WrapText = true;
            AddStyleForTableHeader(worksheet, initRow, initColumn);

            initColumn++;
            worksheet.Cells[initRow, initColumn].Value = "Source text";
            worksheet.Cells[initRow, initColumn].Style.WrapText = true;
            AddStyleForTableHeader(worksheet, initRow, initColumn);

            foreach (string engineName in engineNames)
            {
                initColumn++;
                worksheet.Cells[initRow, initColumn].Value = engineName;
                worksheet.Cells[initRow, initColumn].Style.WrapText = true;
                AddStyleForTableHeader(worksheet, initRow, initColumn);
            }

            excelPackage.Save();
        }

        public ExcelPackage CreateExcelPackage(string filePath)
        {
            return new ExcelPackage(new FileInfo(filePath));
        }

        /// <summary>
        /// length is the number of columns to merge; Number2String turns it into a single column
        /// letter, e.g. 4 becomes "d" for row 1 and "D" for row 2, giving "A1:d1" and "A2:D2".
        /// </summary>
        public void CreateReportHeader(ExcelPackage xlPackage, ExcelWorksheet worksheet, int length)
        {
            // header name
            worksheet.Cells["A1"].Value = "MT Comparison Tool Report";
            // header name color
            worksheet.Cells["A1"].Style.Font.Color.SetColor(Color.FromArgb(89, 190, 201));
            // merge cells for longer name
            worksheet.Cells["A1:" + Number2String(length, false) + "1"].Merge = true;
            // size for header
            worksheet.Cells["A1"].Style.Font.Size = 18;
            // align text with horizontal center 
            worksheet.Cells["A1"].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

            // second line in report
            worksheet.Cells["A2"].Value = "Generated " + DateTime.Now;
            // merge cells for longer name
            worksheet.Cells["A2:" + Number2String(length, true) + "2"].Merge = true;
            // size for header
            worksheet.Cells["A2"].Style.Font.Size = 10;
            // align text with horizontal center 
            worksheet.Cells["A2"].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

            xlPackage.Save();
        }

        public ExcelWorksheet CreateWorksheetForReport(ExcelPackage xlPackage, string worksheetName)
        {
            return xlPackage.Workbook.Worksheets.Add(worksheetName);
        }

        private void AddStyleForTableHeader(ExcelWorksheet worksheet, int rowNr, int columnNr)
        {
            worksheet.Cells[rowNr, columnNr].Style.Fill.PatternType = ExcelFillStyle.Solid;
            worksheet.Cells[rowNr, columnNr].Style.Fill.BackgroundColor.SetColor(Color.FromArgb(89, 190, 201));
            worksheet.Cells[rowNr, columnNr].Style.Font.Color.SetColor(Color.White);
            worksheet.Cells[rowNr, columnNr].Style.Font.Bold = true;
            SetColumnWidth(worksheet, columnNr);
        }

        // if file exists and cannot be deleted, uses a new name
        private string GetAvailableFileName(string filePath, out bool isNew)
        {
            // Deleting up front means the new package starts from an empty workbook rather than
            // adding sheets to an old report.
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                // Inserts "(new)" before ".xlsx" and tries again, so "report.xlsx" becomes
                // "report(new).xlsx", then "report(new)(new).xlsx" if that also fails; relies on
                // the path containing ".xlsx".
                string newFilePath = GetAvailableFileName(filePath.Insert(filePath.IndexOf(".xlsx", StringComparison.Ordinal), "(new)"),
                    out isNew);
                // Set after the recursive call so any rename at any depth reports true.
                isNew = true;
                return newFilePath;
            }

            isNew = false;
            return filePath;
        }

        // find customSegment with given input parameter
        private CustomSegment GetTranslationResult(List<CustomSegment> segments, string segmentId, string sourceText,
            string engineName)
        {
            // Returns the first segment whose source text and engine name both match exactly, or
            // null if none does.
            return segments.FirstOrDefault(s => s.SourceText.Equals(sourceText) && s.EngineName.Equals(engineName));
        }

        private string Number2String(int number, bool isCaps)
        {
            // Maps 1 to 'a' or 'A', 2 to 'b' or 'B' and so on, by adding number − 1 to the code of
            // the first letter; only a single character is produced.
            char c = (char) ((isCaps ? 65 : 97) + (number - 1));
            return c.ToString();
        }

        public List<string> GetDistinctEnginesNames(List<TranslationResult> reportDetails)
        {
            // Keeps the first occurrence of each engine name, so column order follows the order of
            // the results.
            List<TranslationResult> engines = reportDetails.GroupBy(e => e.Engine.EngineName)
                .Select(group => group.First()).ToList();

            List<string> engineNames = new List<string>();
            foreach (var engine in engines)
            {
                engineNames.Add(engine.Engine.EngineName);
            }

            return engineNames;
        }

        // takes appropriate values for table segments and populates table
        public void PopulateReportTable(ExcelPackage excelPackage, ExcelWorksheet worksheet,
            List<TranslationResult> reportDetails)
        {
            // row with table headings
            int firstRowForEmpty = worksheet.Dimension.End.Row;
            // row with first cell to populate
            int firstRow = firstRowForEmpty + 1;

            // last column with engine
            int lastColumn = worksheet.Dimension.End.Column;

            // get all CustomSegments
            List<CustomSegment> translatedSegments = new List<CustomSegment>();
            // Segments from every engine are pooled so each cell can be looked up by source text
            // and engine name.
            foreach (var reportDetail in reportDetails)
            {
                translatedSegments.AddRange(reportDetail.TranslatedSegments);
            }

            if (translatedSegments.Count > 0)
            {

                // populate worksheet with segment id and source text
                AddSetSegmentIdAndSource(excelPackage, worksheet, reportDetails[0].TranslatedSegments);

                // number of rows in worksheet with Segment id and Source Text
                int lastRow = worksheet.Dimension.End.Row;

                // i - columns and j - rows.
                for (int i = 3; i <= lastColumn; i++)
                {
                    // Only rows added by AddSetSegmentIdAndSource are scanned; a cell stays empty
                    // when the engine has no segment with that source text.
                    for (int j = firstRow; j <= lastRow; j++)
                    {
                        string segmentId = worksheet.Cells[j, 1].Text;
                        string sourceText = worksheet.Cells[j, 2].Text;
                        worksheet.Cells[j, 2].Style.WrapText = true;
                        string engineName = worksheet.Cells[firstRowForEmpty, i].Text;

                        CustomSegment translationResult =
                            GetTranslationResult(translatedSegments, segmentId, sourceText, engineName);
                        if (translationResult != null)
                        {
                            worksheet.Cells[j, i].Value = translationResult.Translation;
                            worksheet.Cells[j, i].Style.WrapText = true;
                        }
                    }
                }
            }
            else
            {
                // With no segments at all, a single note row goes directly below the header.
                int nextFreeRow = worksheet.Dimension.End.Row + 1;
                worksheet.Cells[nextFreeRow, 1].Value = "No translation results";
            }

            excelPackage.Save();
        }

        private void AddSetSegmentIdAndSource(ExcelPackage excelPackage, ExcelWorksheet worksheet,
            List<CustomSegment> segments)
        {
            // Appends one row per segment below whatever the sheet currently ends with, i.e. below
            // the table header.
            int nextRow = worksheet.Dimension.End.Row;
            foreach (var customSegment in segments)
            {
                nextRow++;
                worksheet.Cells[nextRow, 1].Value = customSegment.SegmentId;
                worksheet.Cells[nextRow, 2].Value = customSegment.SourceText;
            }

            excelPackage.Save();
        }

        private void SetColumnWidth(ExcelWorksheet worksheet, int columnNr)
        {
            // Every header column gets the same fixed width of 30; wrapping set on the cells
            // handles longer text.
            worksheet.Column(columnNr).Width = 30;
        }
    }
}
