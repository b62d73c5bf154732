// Stand-in for Trados Studio's API (Sdl.ProjectAutomation): the project members that the plug-in reads.
using System;

namespace Sdl.ProjectAutomation.Core
{
    public class TranslationProviderReference
    {
        public TranslationProviderReference(Uri uri, string state)
        {
            Uri = uri;
            State = state;
        }

        public Uri Uri { get; }
        public string State { get; }
    }

    public class TranslationProviderCascadeEntry
    {
        /// <summary>
        /// The three search and update flags are ignored in this stub, while the Trados class keeps
        /// them on the entry.
        /// </summary>
        public TranslationProviderCascadeEntry(TranslationProviderReference mainTranslationProvider,
            bool performTranslationMemorySearch, bool performConcordanceSearch, bool performUpdate)
        {
            MainTranslationProvider = mainTranslationProvider;
        }

        public TranslationProviderReference MainTranslationProvider { get; }
    }
}
