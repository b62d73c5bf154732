/*
 * Three plain on/off flags with no JSON names and no change notification.
 */
namespace MtComparisonTool.Models
{
    public class Features
    {
        public bool UpdateEnabled { get; set; }
        public bool SelfTrained { get; set; }
        public bool TrustScoreEnabled { get; set; }
    }
}
