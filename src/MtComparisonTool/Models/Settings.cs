/*
 * Plain holder for segment selection options: include flags, a segment count, a from/to range, a
 * character count and a match percentage. The setters do no validation, so ranges, counts and
 * percentages are not checked here.
 */
namespace MtComparisonTool.Models
{
    public class Settings
    {
        public bool IncludeLockedSegments { get; set; }
        public bool IncludeTranslatedSegments { get; set; }
        public bool IsRangeChecked { get; set; }
        public int NoOfSegments { get; set; }
        public bool IsNoOfSegmentsChecked { get; set; }
        public int FromSegment { get; set; }
        public int ToSegment { get; set; }
        public bool IsNoOfCharactersChecked { get; set; }
        public int NoOfCharacters { get; set; }
        public bool IsEndOfRange { get; set; }
        public bool IncludeATSegmentsChecked { get; set; }
        public bool IncludeDraftBelowChecked { get; set; }
        public int MatchPercentage { get; set; }
    }
}
