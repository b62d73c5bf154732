/*
 * Names an engine and the source and target language it served.
 */
namespace MtComparisonTool.Models
{
    public class EngineMappingDetails
    {
        public string EngineName { get; set; }
        public string SourceLanguageCode { get; set; }
        public string TargetLanguageCode { get; set; }
    }
}
