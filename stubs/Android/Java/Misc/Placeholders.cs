// Stand-in for java.nio (Mono.Android): the app only names it in a using directive, so it holds no members.
namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
    }
}
