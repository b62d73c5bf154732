/*
 * Reads the saved state of a translation provider reference as JSON and exposes its per-language
 * engine settings as a map of language code to language pair identifier. Create is the only way to
 * get an instance: it returns null when the reference is null or its preferences cannot be read,
 * so callers must check the result. GetSupportedModelsList then turns each map entry into one
 * TranslationModel with a flag image.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Core;
using MtComparisonTool.Interfaces;
using MtComparisonTool.Models;

namespace MtComparisonTool.Providers
{
    public class ETSStateProvider : IStateProvider
    {
        /// <summary>
        /// Keyed by language code as found under LPPreferences; a value is null when that entry's
        /// preference object is null.
        /// </summary>
        private readonly Dictionary<string, string> _languagePairsAndEngines;

        private ETSStateProvider(Dictionary<string, string> languagePairsAndEngines)
        {
            _languagePairsAndEngines = languagePairsAndEngines;
        }

        public static ETSStateProvider Create(TranslationProviderReference tpReference)
        {
            if (tpReference == null)
            {
                return null;
            }
            JObject json = JObject.Parse(tpReference.State);
            Dictionary<string, string> languagePairsAndEngines = new Dictionary<string, string>();
            try
            {
                // Any failure inside this block, such as a missing LPPreferences key, a duplicate
                // language code or a preference without LanguagePairId, makes Create return null.
                JsonConvert.DeserializeObject<Dictionary<string, JObject>>(json["LPPreferences"].ToString())
                    .ToList()
                    .ForEach(en => { languagePairsAndEngines.Add(en.Key, en.Value?["LanguagePairId"].ToString()); });
            }
            catch
            {
                languagePairsAndEngines = null;
            }

            return languagePairsAndEngines == null ? null : new ETSStateProvider(languagePairsAndEngines);
        }

        public List<TranslationModel> GetSupportedModelsList()
        {
            List<TranslationModel> translationModels = new List<TranslationModel>();
            // One model per map entry, in the dictionary's order; a null engine is shown as the
            // EngineNotAvailable resource text.
            translationModels.AddRange(_languagePairsAndEngines.Select(en => new TranslationModel
            {
                Flag = new Language(en.Key).GetFlagImage(true, 1f, 24),
                ModelName = en.Value ?? PluginResources.EngineNotAvailable,
                TargetLanguage = en.Key
            }).ToList());

            return translationModels;
        }

        public string GetTranslationProviderName()
        {
            return "SDL Machine Translation Edge";
        }
    }
}
