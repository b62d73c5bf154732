/*
 * Lists the resources, each with an id and type, that a request uses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MtComparisonTool.Models
{
    public class Definition
    {
        [JsonProperty("resources")]
        public List<Resource> Resources { get; set; }
    }
}
