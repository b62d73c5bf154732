/*
 * Builds a provider description from a translation provider reference whose state is JSON
 * containing a LanguagesSupported map of language code to model name. Create returns null unless
 * that state exists, parses and has the key. The model list is built once on first request and
 * cached; the display name is derived from the reference URI's leading part, and for one provider
 * it also reads the first cached model, so it gives a fuller name once GetSupportedModelsList has
 * run.
 */
using System;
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
    public class SimpleStateProvider : IStateProvider
    {
        private readonly JObject _jObject;
        private readonly string _tpUri;
        /// <summary>
        /// Filled lazily by GetSupportedModelsList and read by GetTranslationProviderName.
        /// </summary>
        private List<TranslationModel> _translationModels = new List<TranslationModel>();

        private SimpleStateProvider(JObject tpState, string tpUri)
        {
            _jObject = tpState;
            _tpUri = tpUri;
        }

        public static IStateProvider Create(TranslationProviderReference tpReference)
        {
            if (tpReference?.State == null)
            {
                return null;
            }
            JObject jsonState;
            try
            {
                jsonState = JObject.Parse(tpReference.State);
            }
            catch
            {
                jsonState = null;
            }
            if (jsonState?["LanguagesSupported"] == null)
            {
                return null;
            }

            // Assumes the reference has a Uri; its text is kept for the provider name.
            return new SimpleStateProvider(jsonState, tpReference.Uri.ToString());
        }

        public string GetTranslationProviderName()
        {
            string providerName = _tpUri.Split(':')[0];

            if (providerName == "deepltranslationprovider")
            {
                return "DeepL Translator";
            }

            if (providerName == "mtenhancedprovider")
            {
                // Before models are loaded this is null and the plain name is returned.
                string providerNameNetwork = _translationModels?.FirstOrDefault()?.ModelName;

                if (providerNameNetwork == null)
                {
                    return "MT Enhanced";
                }

                if (providerNameNetwork.Contains("Microsoft"))
                {
                    providerNameNetwork = "Microsoft";
                }
                // Checked after the Microsoft test, so a model name containing both words yields
                // "MT Enhanced: Google".
                if (providerNameNetwork.Contains("Google"))
                {
                    providerNameNetwork = "Google";
                }

                return "MT Enhanced: " + providerNameNetwork;
            }

            if (providerName == "amazontranslateprovider")
            {
                return "Amazon Translate";
            }

            return providerName;
        }

        public List<TranslationModel> GetSupportedModelsList()
        {
            // Returns the same cached list instance on later calls; if the map was empty, it is
            // parsed again each time.
            if (_translationModels.Count > 0)
            {
                return _translationModels;
            }

            Dictionary<string, string> translationProviders =
                JsonConvert.DeserializeObject<Dictionary<string, string>>(_jObject["LanguagesSupported"]?.ToString());

            if (translationProviders != null)
            {
                _translationModels.AddRange(translationProviders.Select(en => new TranslationModel
                {
                    Flag = new Language(en.Key).GetFlagImage(true, 1f, 24),
                    ModelName = en.Value ?? PluginResources.EngineNotAvailable,
                    TargetLanguage = en.Key
                })
                .ToList());
            }

            return _translationModels;
        }
    }
}
