// Stand-in for PlayFab's PlayFabError (PlayFab SDK): a refused call's code and message.
namespace PlayFab
{
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
    }
}
