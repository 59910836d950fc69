// Stand-in for java.util.jar.Attributes, java.text.Normalizer and java.nio (Mono.Android): the app only
// names them in using directives, so they hold no members.
namespace Java.Util.Jar
{
    public class Attributes : Java.Lang.Object
    {
    }
}

namespace Java.Text
{
    public sealed class Normalizer : Java.Lang.Object
    {
    }
}

namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
    }
}
