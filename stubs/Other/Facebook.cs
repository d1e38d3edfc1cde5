// Stand-in for the Facebook SDK (Facebook.Unity): the game only imports the namespace, so it holds nothing.
namespace Facebook.Unity
{
    internal static class FacebookNamespace
    {
    }
}
