/*
 * Engine language pair: Source and Target carry JSON names, while the culture strings passed to
 * CultureInfo have none.
 */
using Newtonsoft.Json;

namespace MtComparisonTool.Models
{
    public class LanguagePair
    {
        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("target")]
        public string Target { get; set; }

        public string SourceCulture { get; set; }

        public string TargetCulture { get; set; }
    }
}
