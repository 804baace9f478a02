using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    public LocalizationTests()
    {
        UnityHost.Reset();
    }

    private static List<string> Logged(string level)
    {
        return UnityHost.Logs.Where(l => l.Key == level).Select(l => l.Value).ToList();
    }

    [Fact]
    public void ParserAppliesModifiersPlatformsSubstitutesAndDuplicates()
    {
        Dictionary<string, StringSizePair> entries = LprojParser.ParseLORVOZAFormatWithFile(
            ";UP|20|U|\nhello\nworld\n;PCONLY|30|PC|\npc text\n;SUB|40|IOS:UP|\nown text\n;UP|50||\nagain\n");
        Assert.Equal("HELLO@@WORLD", entries["UP"].str);
        Assert.Equal(20, entries["UP"].fontSize);
        Assert.False(entries.ContainsKey("PCONLY"));
        Assert.Same(entries["UP"], entries["SUB"]);
        Assert.Contains(Logged("Error"), e => e.StartsWith("Duplicate Key (UP) - DIFFERENT TEXT"));
    }

    [Fact]
    public void ParserStopsAtABadFontSizeWithTheEntriesReadSoFar()
    {
        Dictionary<string, StringSizePair> entries = LprojParser.ParseLORVOZAFormatWithFile(";A|10||\na\n;B|big||\nb\n;C|10||\nc\n");
        Assert.Equal(new[] { "A" }, entries.Keys.ToArray());
        Assert.Contains(Logged("Log"), l => l.StartsWith("Exception: System.FormatException"));
    }
}
