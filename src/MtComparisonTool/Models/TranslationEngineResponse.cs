/*
 * Engine list deserialized from the service response, together with a total count field.
 */
using System.Collections.Generic;

namespace MtComparisonTool.Models
{
    public class TranslationEngineResponse
    {
        public List<TranslationEngine> TranslationEngines { get; set; }
        public int TotalCount { get; set; }
    }
}
