/*
 * Contract for a writer that puts translation results at a file path and reports completion
 * through ReportComplete.
 */
using System.Collections.Generic;
using MtComparisonTool.Models;

namespace MtComparisonTool.Interfaces
{
    public interface IReportProvider
    {
        event ReportGenerationEvent.ReportGenerationEventHandler ReportComplete;

        void GenerateReport(List<TranslationResult> translationResults, string filePath);
    }
}
