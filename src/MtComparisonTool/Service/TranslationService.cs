/*
 * Translates the source lines of each report file with each chosen engine and gathers one
 * TranslationResult per file and engine. GetTranslationResultsFromTp reads a file's lines, picks
 * the engines that serve it, and routes each engine either through the project's translation
 * provider (TranslateWithProvider) or through Language Cloud's translate endpoint
 * (TranslateWithLanguageCloud); both return one translation per line, in line order. The session
 * id and source language code given to the constructor apply to every file and engine. Line i of a
 * file is paired with the file's SegmentIds[i], so the file's lines and its SegmentIds must match
 * in count and order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MtComparisonTool.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RestSharp;
using Sdl.LanguagePlatform.TranslationMemory;
using LanguageDirection = Sdl.LanguagePlatform.Core.LanguagePair;

namespace MtComparisonTool.Service
{
    public class TranslationService
    {
        /// <summary>
        /// Sent as the session in the Authorization header of each Language Cloud request.
        /// </summary>
        private readonly string _sessionId;
        private readonly string _sourceLanguageCode;

        public TranslationService(string sessionId, string sourceLanguageCode)
        {
            _sessionId = sessionId;
            _sourceLanguageCode = sourceLanguageCode;
        }

        // the Language Cloud API's address, set by MTCOMPARISON_API_URL to point the plug-in at another server
        public static string ApiUrl =>
            Environment.GetEnvironmentVariable("MTCOMPARISON_API_URL") ?? "https://lc-api.sdl.com/";

        /// <summary>
        /// The resource is relative to the client's base address, ApiUrl, so "translate" posts to
        /// ApiUrl + "translate".
        /// </summary>
        public static RestRequest CreateRequest(string resource, Method method, string sessionId)
        {
            var request = new RestRequest(resource, method);
            request.AddHeader("Authorization", "LC sessionId=" + sessionId);
            return request;
        }

        // translates the source lines of each file with each chosen engine that serves the file's target language
        public List<TranslationResult> GetTranslationResultsFromTp(List<StudioReportFile> studioReportFiles,
            List<TranslationProviderModel> translationProviderModels)
        {
            var translationResults = new List<TranslationResult>();

            foreach (var file in studioReportFiles)
            {
                // Each line of the file is one source segment; an empty file still gives one
                // result per engine, with no segments.
                var sourceLines = File.ReadAllLines(file.FilePath);
                // An engine that translates through the project's provider is always kept; a
                // Language Cloud engine is kept when the first two letters of its target culture
                // match the file's, so an engine into "de-CH" also serves a "de-DE" file.
                var engines = translationProviderModels.Where(tp => tp.TranslationProvider != null
                    || tp.Engine.LanguagePair.TargetCulture.Substring(0, 2).Equals(file.TargetLanguageCode.Substring(0, 2)));

                foreach (var tp in engines)
                {
                    var translations = tp.TranslationProvider != null
                        ? TranslateWithProvider(tp, sourceLines, file.TargetLanguageCode)
                        : TranslateWithLanguageCloud(tp.Engine, sourceLines);

                    // Segment i takes SegmentIds[i], line i and translations[i], so both lists
                    // must have at least as many items as the file has lines.
                    translationResults.Add(new TranslationResult
                    {
                        FileName = file.FileName,
                        Engine = new EngineMappingDetails
                        {
                            EngineName = tp.Engine.EngineName,
                            SourceLanguageCode = _sourceLanguageCode,
                            TargetLanguageCode = file.TargetLanguageCode
                        },
                        TranslatedSegments = sourceLines.Select((line, i) => new CustomSegment
                        {
                            SegmentId = file.SegmentIds[i].ToString(),
                            SourceText = line,
                            Translation = translations[i],
                            EngineName = tp.Engine.EngineName
                        }).ToList()
                    });
                }
            }

            return translationResults;
        }

        private List<string> TranslateWithProvider(TranslationProviderModel tp, string[] sourceLines, string targetLanguageCode)
        {
            // The direction runs from the constructor's source language to this file's target
            // language.
            var languageDirection = tp.TranslationProvider.GetLanguageDirection(
                new LanguageDirection(new CultureInfo(_sourceLanguageCode), new CultureInfo(targetLanguageCode)));

            // Each line is a separate search with default settings; the first result's target
            // segment, as plain text, is the translation, and a line with no result gets null.
            return sourceLines.Select(line => languageDirection.SearchText(new SearchSettings(), line).Results
                .FirstOrDefault()?.TranslationProposal.TargetSegment.ToPlain()).ToList();
        }

        private List<string> TranslateWithLanguageCloud(TranslationEngine engine, string[] sourceLines)
        {
            // One request carries all lines of the file, so the engine is called once per file
            // rather than once per line.
            var translateRequest = new TranslateRequest
            {
                Content = new Content { InputFormat = "plain", Text = sourceLines },
                Definition = new Definition
                {
                    Resources = new List<Resource> { new Resource { ResourceId = engine.Id, Type = engine.Type } }
                },
                LanguagePair = engine.LanguagePair
            };
            var request = CreateRequest("translate", Method.POST, _sessionId);
            request.AddParameter("application/json", JsonConvert.SerializeObject(translateRequest,
                new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() }),
                ParameterType.RequestBody);

            // A failed call throws, which stops the whole run and skips the files and engines not
            // yet translated.
            var response = new RestClient(ApiUrl).Execute(request);
            if (!response.IsSuccessful)
            {
                throw new InvalidOperationException("Language Cloud translation failed: " + response.StatusDescription);
            }

            // The "translation" array of the response is taken as one string per input line, in
            // the same order.
            return JObject.Parse(response.Content)["translation"].ToObject<List<string>>();
        }
    }
}
