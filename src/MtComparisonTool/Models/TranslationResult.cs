/*
 * One file's segments as translated by one engine, with that engine's language pair.
 */
using System.Collections.Generic;

namespace MtComparisonTool.Models
{
    public class TranslationResult
    {
        public string FileName { get; set; }
        public EngineMappingDetails Engine { get; set; }
        public List<CustomSegment> TranslatedSegments { get; set; }
    }
}
