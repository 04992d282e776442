using System.Linq;
using Xunit;

public class UrlParseTests
{
    [Fact]
    public void ReadsQueryParametersWithAndWithoutValues()
    {
        var p = UrlParseUtils.GetUrlParams("https://x.org/game/?scene=3&lang=de&debug");
        Assert.Equal((3, "3", "de", null), (p.Count, p["scene"], p["lang"], p["debug"]));
    }
    [Theory]
    [InlineData("a?x=1=2", "x=1")]   // a value is cut at its second '='
    [InlineData("a?x=1&x=2", "x=2")] // a repeated key keeps its last value
    [InlineData("a?&&x=1", "x=1")]   // empty pairs are skipped
    [InlineData("a?b=1?c=2", "b=1")] // only the text up to the second '?' is read
    [InlineData("noquery", "")]
    public void OddlyFormedQueries(string url, string expected)
        => Assert.Equal(expected, string.Join("&", UrlParseUtils.GetUrlParams(url).Select(kv => kv.Key + "=" + kv.Value)));
}
