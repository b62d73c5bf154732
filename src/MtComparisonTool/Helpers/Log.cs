using NLog;

namespace MtComparisonTool.Helpers
{
    public static class Log
    {
        // the targets come from the host's NLog configuration
        public static Logger GetLogger()
        {
            return LogManager.GetLogger("MtComparisonTool");
        }
    }
}
