namespace MtComparisonTool.Models
{
    public class StudioReportFile
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}
