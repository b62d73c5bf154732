/*
 * One resource reference: its id and type, under the JSON names resourceId and type.
 */
using Newtonsoft.Json;

namespace MtComparisonTool.Models
{
    public class Resource
    {
        [JsonProperty(PropertyName = "resourceId")]
        public string ResourceId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
