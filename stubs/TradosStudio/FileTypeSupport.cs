// Stand-in for Trados Studio's API (Sdl.FileTypeSupport.Framework): the bilingual API that the plug-in uses,
// and a converter that reads an .sdlxliff file (XLIFF 1.2) one paragraph unit at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sdl.Core.Globalization;
using Sdl.FileTypeSupport.Framework.BilingualApi;
using Sdl.FileTypeSupport.Framework.Core.Utilities;
using Sdl.FileTypeSupport.Framework.IntegrationApi;
using Sdl.FileTypeSupport.Framework.NativeApi;

namespace Sdl.FileTypeSupport.Framework.NativeApi
{
    public struct SegmentId
    {
        public SegmentId(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}

namespace Sdl.FileTypeSupport.Framework.BilingualApi
{
    public interface IDocumentProperties
    {
    }

    public interface IFileProperties
    {
    }

    public interface ITranslationOrigin
    {
        string OriginType { get; }
        byte MatchPercent { get; }
    }

    public interface ISegmentPairProperties
    {
        SegmentId Id { get; }
        bool IsLocked { get; }
        ConfirmationLevel ConfirmationLevel { get; }
        ITranslationOrigin TranslationOrigin { get; }
    }

    public interface ISegment
    {
        ISegmentPairProperties Properties { get; }
    }

    public interface ISegmentPair
    {
        ISegment Source { get; }
        ISegment Target { get; }
        ISegmentPairProperties Properties { get; }
    }

    public interface IParagraphUnit
    {
        IEnumerable<ISegmentPair> SegmentPairs { get; }
    }

    public interface IBilingualContentHandler
    {
        void Initialize(IDocumentProperties documentInfo);
        void Complete();
        void SetFileProperties(IFileProperties fileInfo);
        void FileComplete();
        void ProcessParagraphUnit(IParagraphUnit paragraphUnit);
    }

    public interface IBilingualContentProcessor : IBilingualContentHandler
    {
    }
}

namespace Sdl.FileTypeSupport.Framework.IntegrationApi
{
    public class MessageEventArgs : EventArgs
    {
    }

    public interface IMultiFileConverter
    {
        void AddBilingualProcessor(IBilingualContentProcessor processor);
        bool ParseNext();
        void Parse();
    }

    public interface IFileTypeManager
    {
        IMultiFileConverter GetConverterToDefaultBilingual(string nativeFilePath, string outputFilePath,
            EventHandler<MessageEventArgs> messageHandler);
    }
}

namespace Sdl.FileTypeSupport.Framework.Core.Utilities.IntegrationApi
{
    public class DefaultFileTypeManager : IFileTypeManager
    {
        /// <summary>
        /// autoLoadFileTypes is ignored and no file types are loaded here; Studio's manager loads
        /// its installed file type definitions when it is true.
        /// </summary>
        public static IFileTypeManager CreateInstance(bool autoLoadFileTypes)
        {
            return new DefaultFileTypeManager();
        }

        public IMultiFileConverter GetConverterToDefaultBilingual(string nativeFilePath, string outputFilePath,
            EventHandler<MessageEventArgs> messageHandler)
        {
            // This stub reads every path as an .sdlxliff file and does not use outputFilePath or
            // messageHandler; Studio's manager chooses a file type that matches the file and
            // reports problems through the handler.
            return new SdlXliffConverter(nativeFilePath);
        }
    }
}

namespace Sdl.FileTypeSupport.Framework.Core.Utilities.BilingualApi
{
    public class BilingualContentHandlerAdapter : IBilingualContentProcessor
    {
        private readonly IBilingualContentHandler _handler;

        public BilingualContentHandlerAdapter(IBilingualContentHandler handler)
        {
            _handler = handler;
        }

        public void Initialize(IDocumentProperties documentInfo) => _handler.Initialize(documentInfo);
        public void Complete() => _handler.Complete();
        public void SetFileProperties(IFileProperties fileInfo) => _handler.SetFileProperties(fileInfo);
        public void FileComplete() => _handler.FileComplete();
        public void ProcessParagraphUnit(IParagraphUnit paragraphUnit) => _handler.ProcessParagraphUnit(paragraphUnit);
    }
}

namespace Sdl.FileTypeSupport.Framework.Core.Utilities
{
    // each trans-unit is a paragraph unit, each mrk mtype="seg" of its seg-source a segment paired by mid
    internal class SdlXliffConverter : IMultiFileConverter
    {
        private static readonly XNamespace Xliff = "urn:oasis:names:tc:xliff:document:1.2";
        private static readonly XNamespace Sdl = "http://sdl.com/FileTypes/SdlXliff/1.0";

        private readonly List<IBilingualContentProcessor> _processors = new List<IBilingualContentProcessor>();
        private readonly IEnumerator<XElement> _transUnits;
        private bool _started;

        public SdlXliffConverter(string filePath)
        {
            _transUnits = XDocument.Load(filePath).Descendants(Xliff + "trans-unit").GetEnumerator();
        }

        public void AddBilingualProcessor(IBilingualContentProcessor processor)
        {
            _processors.Add(processor);
        }

        public bool ParseNext()
        {
            if (!_started)
            {
                _started = true;
                // This stub passes null as the document and file properties, where Studio passes
                // objects that describe the document and the file.
                _processors.ForEach(p => p.Initialize(null));
                _processors.ForEach(p => p.SetFileProperties(null));
            }

            if (!_transUnits.MoveNext())
            {
                _processors.ForEach(p => p.FileComplete());
                _processors.ForEach(p => p.Complete());
                return false;
            }

            var paragraphUnit = ReadParagraphUnit(_transUnits.Current);
            _processors.ForEach(p => p.ProcessParagraphUnit(paragraphUnit));
            return true;
        }

        public void Parse()
        {
            while (ParseNext())
            {
            }
        }

        private static ParagraphUnit ReadParagraphUnit(XElement transUnit)
        {
            var targets = transUnit.Elements(Xliff + "target").Descendants(Xliff + "mrk")
                .ToDictionary(m => (string)m.Attribute("mid"), m => m.Value);
            var segDefs = transUnit.Descendants(Sdl + "seg").ToDictionary(s => (string)s.Attribute("id"));
            var pairs = new List<ISegmentPair>();

            foreach (var mrk in transUnit.Elements(Xliff + "seg-source").Descendants(Xliff + "mrk")
                .Where(m => (string)m.Attribute("mtype") == "seg"))
            {
                string mid = (string)mrk.Attribute("mid");
                segDefs.TryGetValue(mid, out XElement seg);
                string origin = (string)seg?.Attribute("origin");
                var properties = new SegmentPairProperties
                {
                    Id = new SegmentId(mid),
                    IsLocked = (bool?)seg?.Attribute("locked") ?? false,
                    ConfirmationLevel = seg?.Attribute("conf") == null
                        ? ConfirmationLevel.Unspecified
                        : (ConfirmationLevel)Enum.Parse(typeof(ConfirmationLevel), (string)seg.Attribute("conf")),
                    TranslationOrigin = origin == null
                        ? null
                        : new TranslationOrigin { OriginType = origin, MatchPercent = (byte?)(int?)seg.Attribute("percent") ?? 0 }
                };
                targets.TryGetValue(mid, out string target);
                pairs.Add(new SegmentPair
                {
                    Properties = properties,
                    Source = new Segment { Properties = properties, Text = mrk.Value },
                    Target = new Segment { Properties = properties, Text = target ?? string.Empty }
                });
            }

            return new ParagraphUnit { SegmentPairs = pairs };
        }

        private class TranslationOrigin : ITranslationOrigin
        {
            public string OriginType { get; set; }
            public byte MatchPercent { get; set; }
        }

        private class SegmentPairProperties : ISegmentPairProperties
        {
            public SegmentId Id { get; set; }
            public bool IsLocked { get; set; }
            public ConfirmationLevel ConfirmationLevel { get; set; }
            public ITranslationOrigin TranslationOrigin { get; set; }
        }

        private class Segment : ISegment
        {
            public ISegmentPairProperties Properties { get; set; }
            public string Text { get; set; }
            public override string ToString() => Text;
        }

        private class SegmentPair : ISegmentPair
        {
            public ISegment Source { get; set; }
            public ISegment Target { get; set; }
            public ISegmentPairProperties Properties { get; set; }
        }

        private class ParagraphUnit : IParagraphUnit
        {
            public IEnumerable<ISegmentPair> SegmentPairs { get; set; }
        }
    }
}
