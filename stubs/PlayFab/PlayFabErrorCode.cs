// Stand-in for PlayFab's PlayFabErrorCode (PlayFab SDK): the codes the game-server stand-in answers with.
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        Success,
        NotAuthenticated,
        InvalidFacebookToken
    }
}
