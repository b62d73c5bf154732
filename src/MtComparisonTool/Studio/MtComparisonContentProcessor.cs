/*
 * Receives one file's bilingual content and keeps, in the order the converter delivers them, the
 * source segments that pass the report's Settings. Only ProcessParagraphUnit does work; the other
 * handler calls do nothing. Each segment is checked first against the segment range, then by its
 * status in IsIncluded, then against the segment-count and character caps, so a segment skipped by
 * an earlier check never counts toward a cap. Once an id reaches ToSegment it also sets
 * IsEndOfRange on the Settings object it was given.
 */
using System.Collections.Generic;
using MtComparisonTool.Models;
using Sdl.Core.Globalization;
using Sdl.FileTypeSupport.Framework.BilingualApi;

namespace MtComparisonTool.Studio
{
    // collects, in file order, the source segments that pass the report's settings
    public class MtComparisonContentProcessor : IBilingualContentHandler
    {
        private readonly Settings _settings;
        /// <summary>
        /// Characters of the source text kept so far, compared against the character cap.
        /// </summary>
        private int _noOfCharacters;

        public MtComparisonContentProcessor(string fileName, string targetLanguageCode, Settings settings)
        {
            _settings = settings;
        }

        public List<CustomSegment> SourceSegments { get; } = new List<CustomSegment>();

        public void Initialize(IDocumentProperties documentInfo)
        {
        }

        public void Complete()
        {
        }

        public void SetFileProperties(IFileProperties fileInfo)
        {
        }

        public void FileComplete()
        {
        }

        public void ProcessParagraphUnit(IParagraphUnit paragraphUnit)
        {
            foreach (var segmentPair in paragraphUnit.SegmentPairs)
            {
                var properties = segmentPair.Properties;
                string segmentId = properties.Id.Id;
                string sourceText = segmentPair.Source.ToString();

                if (_settings.IsRangeChecked)
                {
                    // A non-numeric id parses to 0. With a range of 5 to 10, id 7 is kept, id 10
                    // is kept and sets IsEndOfRange, and id 12 sets it and is skipped.
                    int.TryParse(segmentId, out int id);
                    if (id >= _settings.ToSegment)
                    {
                        _settings.IsEndOfRange = true;
                    }
                    if (id < _settings.FromSegment || id > _settings.ToSegment)
                    {
                        continue;
                    }
                }

                // The caps skip a segment without stopping: with a cap of 100 characters and 90
                // kept, a 15-character segment is skipped but a later 8-character one is kept.
                if (!IsIncluded(properties)
                    || _settings.IsNoOfSegmentsChecked && SourceSegments.Count >= _settings.NoOfSegments
                    || _settings.IsNoOfCharactersChecked && _noOfCharacters + sourceText.Length > _settings.NoOfCharacters)
                {
                    continue;
                }

                _noOfCharacters += sourceText.Length;
                SourceSegments.Add(new CustomSegment { SegmentId = segmentId, SourceText = sourceText });
            }
        }

        /// <summary>
        /// The first rule that matches decides: locked, then translated or approved, then a
        /// machine-translation origin, then an unconfirmed segment, and last the draft rule.
        /// </summary>
        private bool IsIncluded(ISegmentPairProperties properties)
        {
            var level = properties.ConfirmationLevel;
            var origin = properties.TranslationOrigin;

            if (properties.IsLocked)
            {
                return _settings.IncludeLockedSegments;
            }
            if (level == ConfirmationLevel.Translated || level == ConfirmationLevel.ApprovedTranslation
                || level == ConfirmationLevel.ApprovedSignOff)
            {
                return _settings.IncludeTranslatedSegments;
            }
            if (origin?.OriginType == "mt" || origin?.OriginType == "nmt")
            {
                return _settings.IncludeATSegmentsChecked;
            }
            // A segment with no confirmation is always kept. What reaches the last check is a
            // draft or rejected segment: with MatchPercentage 75 and IncludeDraftBelowChecked set,
            // a 70% match is kept and an 80% one is not; no origin counts as 0%.
            if (level == ConfirmationLevel.Unspecified)
            {
                return true;
            }

            // a draft from a TM match or typed by hand
            return _settings.IncludeDraftBelowChecked && (origin?.MatchPercent ?? 0) < _settings.MatchPercentage;
        }
    }
}
