namespace WordsMatching
{
    /// <summary>
    /// Similarity method interface
    /// </summary>
    internal interface ISimilarity
    {
        float GetSimilarity(string string1, string string2);
    }
}
