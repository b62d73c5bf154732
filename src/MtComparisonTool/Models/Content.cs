/*
 * Request content: an input format label plus the array of texts to send.
 */
using Newtonsoft.Json;

namespace MtComparisonTool.Models
{
    public class Content
    {
        [JsonProperty("inputFormat")]
        public string InputFormat { get; set; }

        [JsonProperty("text")]
        public string[] Text { get; set; }
    }
}
