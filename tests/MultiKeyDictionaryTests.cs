/*
 * Checks that ContainsKey looks up a key pair without adding it, while reading map[outer] creates
 * an empty inner map that counts, so Count becomes 2 after "a" and "b".
 */
using Xunit;

public class MultiKeyDictionaryTests
{
    [Fact]
    public void TwoKeysFindTheValueAndOnlyTheIndexerAddsAnOuterKey()
    {
        var map = new MultiKeyDictionary<string, int, string>();
        Assert.False(map.ContainsKey("a", 1));
        Assert.Empty(map);

        map["a"][1] = "one";
        Assert.True(map.ContainsKey("a", 1));
        Assert.False(map.ContainsKey("a", 2));
        Assert.Equal("one", map["a"][1]);

        Assert.Empty(map["b"]);
        Assert.Equal(2, map.Count);
    }
}
