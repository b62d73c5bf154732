using System;

namespace MtComparisonTool.Models
{
    public class ReportGenerationEvent
    {
        public delegate void ReportGenerationEventHandler(object sender, ReportGenerationEventArgs args);

        public class ReportGenerationEventArgs : EventArgs
        {
            public ReportGenerationEventArgs(string filePath, bool isNewName)
            {
                FilePath = filePath;
                IsNewName = isNewName;
            }

            public string FilePath { get; }

            // the file was in use, so the report was written under a "(new)" name
            public bool IsNewName { get; }
        }
    }
}
