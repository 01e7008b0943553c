namespace WordsMatching
{
    using System.Linq;

    /// <summary>
    /// The similarity method.
    /// </summary>
    /// <param name="s1">The first string.</param>
    /// <param name="s2">The second string.</param>
    /// <returns>The similarity score between the strings, normalized to a floating-point value from 0 to 1.</returns>
    public delegate float Similarity(string s1, string s2);
}
