using System.Drawing.Imaging;
using System.IO;
using Sdl.Core.Globalization;

namespace MtComparisonTool.Utilities
{
    public class LanguageFlags
    {
        // Studio's flag of the language, saved once as a file that a WPF Image shows
        public string GetImageStudioCodeByLanguageCode(string languageCode)
        {
            var folder = Path.Combine(Path.GetTempPath(), "MtComparisonTool", "Flags");
            var path = Path.Combine(folder, languageCode + ".png");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(folder);
                new Language(languageCode).GetFlagImage().Save(path, ImageFormat.Png);
            }
            return path;
        }
    }
}
