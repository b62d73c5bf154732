/*
 * Groups content, resource definition and language pair into one translation request.
 */
namespace MtComparisonTool.Models
{
    public class TranslateRequest
    {
        public Content Content { get; set; }
        public Definition Definition { get; set; }
        public LanguagePair LanguagePair { get; set; }
    }
}
