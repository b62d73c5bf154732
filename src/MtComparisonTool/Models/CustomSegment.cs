/*
 * One segment: its id and source text, plus an engine's translation once translated.
 */
namespace MtComparisonTool.Models
{
    public class CustomSegment
    {
        public string SegmentId { get; set; }
        public string SourceText { get; set; }
        public string Translation { get; set; }
        public string EngineName { get; set; }
    }
}
