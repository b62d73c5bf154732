using Sdl.LanguageCloud.IdentityApi;

namespace MtComparisonTool.Service
{
    public static class AuthenticationService
    {
        // the session of the Language Cloud account that Studio is signed in to; empty when it is not
        public static string GetSessionId()
        {
            return LanguageCloudIdentityApi.Instance.AccessToken;
        }
    }
}
