using System.Collections.Generic;

namespace MtComparisonTool.Models
{
    public class ReportDetails
    {
        public string FileName { get; set; }
        public EngineMappingDetails Engine { get; set; }
        public List<CustomSegment> TranslationResults { get; set; }
    }
}
