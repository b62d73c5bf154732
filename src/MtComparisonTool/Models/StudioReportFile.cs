/*
 * One file for a report: its name, path, target language code and list of segment ids.
 */
using System.Collections.Generic;

namespace MtComparisonTool.Models
{
    public class StudioReportFile
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string TargetLanguageCode { get; set; }

        public List<int> SegmentIds { get; set; }
    }
}
