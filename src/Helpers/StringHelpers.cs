/*
 * Strips every double-quote character from a string and turns null into an empty string.
 */
namespace ZenroZa.Helpers
{
    public static class StringHelpers
    {
        public static string RemoveQuotation(string value)
        {
            if (value == null) return string.Empty;
            return value.Replace("\"", "");
        }
    }
}
