/// <summary>
/// Holds one static, assembly-wide map from string keys to integer counts.
/// </summary>
internal class CounterRegistry
{
    internal static System.Collections.Generic.Dictionary<string, int> Counts;
}
