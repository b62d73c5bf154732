// Stand-in for Trados Studio's API (Sdl.Core.Globalization): only the members that the plug-in uses.
using System.Drawing;
using System.Globalization;

namespace Sdl.Core.Globalization
{
    public class Language
    {
        public Language(string isoAbbreviation)
        {
            CultureInfo = new CultureInfo(isoAbbreviation);
        }

        public CultureInfo CultureInfo { get; }

        public string IsoAbbreviation => CultureInfo.Name;

        // Studio draws the country's flag; the stand-in's flag is blank
        public Image GetFlagImage()
        {
            return new Bitmap(24, 16);
        }
    }

    public enum ConfirmationLevel
    {
        Unspecified,
        Draft,
        Translated,
        RejectedTranslation,
        ApprovedTranslation,
        RejectedSignOff,
        ApprovedSignOff
    }
}
