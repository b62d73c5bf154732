using System.Threading.Tasks;
using RestSharp;

namespace MtComparisonTool.Service
{
    public class TranslationEngineService
    {
        // the Language Cloud engines of the account: a TranslationEngineResponse as JSON
        public Task<IRestResponse> GetTranslationEngines(string sessionId)
        {
            var request = TranslationService.CreateRequest("translation-engines", Method.GET, sessionId);
            // RestSharp reports HTTP errors in the response rather than throwing; callers check
            // IsSuccessful.
            return new RestClient(TranslationService.ApiUrl).ExecuteAsync(request);
        }
    }
}
