// Stand-in for Prime31's HTTPVerb (Prime31 social plug-ins): the verb of a Facebook graph request.
namespace Prime31
{
    public enum HTTPVerb
    {
        GET
    }
}
