// Stand-in for Trados Studio's API (Sdl.LanguagePlatform): the translation provider calls that the plug-in makes.
// The stand-in provider stands in for providers such as DeepL, Google or Amazon that can't be reached here:
// it "translates" a text by putting its words in reverse order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sdl.LanguagePlatform.Core;
using Sdl.LanguagePlatform.TranslationMemory;

namespace Sdl.LanguagePlatform.Core
{
    public class LanguagePair
    {
        public LanguagePair(CultureInfo sourceCulture, CultureInfo targetCulture)
        {
            SourceCulture = sourceCulture;
            TargetCulture = targetCulture;
        }

        public CultureInfo SourceCulture { get; }
        public CultureInfo TargetCulture { get; }
    }

    public class Segment
    {
        private readonly string _text;

        public Segment(CultureInfo culture, string text)
        {
            Culture = culture;
            _text = text;
        }

        public CultureInfo Culture { get; }

        public string ToPlain() => _text;
    }
}

namespace Sdl.LanguagePlatform.TranslationMemory
{
    public class SearchSettings
    {
    }

    public class TranslationUnit
    {
        public Segment TargetSegment { get; set; }
    }

    public class SearchResult
    {
        public TranslationUnit TranslationProposal { get; set; }
    }

    public class SearchResults
    {
        public List<SearchResult> Results { get; } = new List<SearchResult>();
    }
}

namespace Sdl.LanguagePlatform.TranslationMemoryApi
{
    public interface ITranslationProviderCredentialStore
    {
    }

    public interface ITranslationProviderLanguageDirection
    {
        SearchResults SearchText(SearchSettings settings, string segment);
    }

    public interface ITranslationProvider
    {
        ITranslationProviderLanguageDirection GetLanguageDirection(LanguagePair languageDirection);
    }

    public static class TranslationProviderManager
    {
        public static ITranslationProvider GetTranslationProvider(Uri translationProviderUri,
            string translationProviderState, ITranslationProviderCredentialStore credentialStore)
        {
            return new StandInTranslationProvider();
        }

        private class StandInTranslationProvider : ITranslationProvider, ITranslationProviderLanguageDirection
        {
            private CultureInfo _targetCulture;

            public ITranslationProviderLanguageDirection GetLanguageDirection(LanguagePair languageDirection)
            {
                return new StandInTranslationProvider { _targetCulture = languageDirection.TargetCulture };
            }

            /// <summary>
            /// The settings are ignored and exactly one proposal is returned, so "a b c" gives "c b
            /// a"; a null segment throws here.
            /// </summary>
            public SearchResults SearchText(SearchSettings settings, string segment)
            {
                var results = new SearchResults();
                var translation = string.Join(" ", segment.Split(' ').Reverse());
                results.Results.Add(new SearchResult
                {
                    TranslationProposal = new TranslationUnit { TargetSegment = new Segment(_targetCulture, translation) }
                });
                return results;
            }
        }
    }
}
