// Placeholder: the real class decodes strings the program keeps hidden. This one decodes NOTHING and
// holds no text; it exists only so the callers compile. Every lookup gives an empty string.
namespace ResourceProtection
{
    public static class StringDecoder
    {
        public static string GetString(int StringId)
        {
            return "";
        }
    }
}
