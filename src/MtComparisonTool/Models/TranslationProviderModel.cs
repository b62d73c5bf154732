using Sdl.LanguagePlatform.TranslationMemoryApi;

namespace MtComparisonTool.Models
{
    public class TranslationProviderModel
    {
        public TranslationEngine Engine { get; set; }

        // set for a "TP" engine: the project's translation provider
        public ITranslationProvider TranslationProvider { get; set; }
    }
}
