/*
 * Wraps an enum of Left, Right and Alternate hand positions.
 */
namespace NorroVia.Util
{
    public static class EvrorexHandPosition    {
        public enum Position { Left, Right, Alternate}
    }
}
