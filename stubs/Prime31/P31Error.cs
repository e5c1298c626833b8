// Stand-in for Prime31's P31Error (Prime31 plug-ins): the error a failed plug-in call reports.
namespace Prime31
{
    public class P31Error
    {
        public string message;

        public P31Error(string message)
        {
            this.message = message;
        }
    }
}
