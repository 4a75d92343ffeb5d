using System;

/// <summary>
/// In the global namespace so that WebController, which imports none of the project's namespaces,
/// sees it too.
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// Splits on the whole separator, not on each of its characters.
    /// </summary>
    public static string[] strSplit(this string text, string separator)
    {
        return text.Split(new string[] { separator }, StringSplitOptions.None);
    }
}
