using System;
using ArabicSupport;
using Xunit;

public class ArabicFixerTests
{
    // ArabicFixer keeps its options in statics, so every call sets all of them.
    static string Fix(string s, bool tashkeel = false, bool combine = false, bool hindu = false)
    {
        return ArabicFixer.Fix(s, tashkeel, combine, hindu);
    }

    [Fact]
    public void ShapesLettersAndLamAlef()
    {
        // beh initial, yeh medial, teh final, written right to left
        Assert.Equal("\uFE96\uFEF4\uFE91", Fix("\u0628\u064A\u062A"));
        // lam-alef alone is isolated; after seen it is final, and meem after alef does not join
        Assert.Equal("\uFEFB", Fix("\u0644\u0627"));
        Assert.Equal("\uFEE1\uFEFC\uFEB3", Fix("\u0633\u0644\u0627\u0645"));
        // hamza and the right-joining alef end a run: alef isolated, hamza isolated
        Assert.Equal("\uFEE1\uFE80\uFE8D", Fix("\u0627\u0621\u0645"));
    }

    [Fact]
    public void TashkeelDroppedKeptOrCombined()
    {
        string s = "\u0628\u0651\u064E\u062A";
        Assert.Equal("\uFE96\uFE91", Fix(s));
        Assert.Equal("\uFE96\uFE91\u0651\u064E", Fix(s, tashkeel: true));
        // beh joins teh, so shadda with fatha takes the medial form
        Assert.Equal("\uFE96\uFE91\uFCF2", Fix(s, tashkeel: true, combine: true));
        // dal joins nothing after it: isolated form of shadda with damma
        Assert.Equal("\uFEA9\uFC61", Fix("\u062F\u0651\u064F", tashkeel: true, combine: true));
        Assert.Equal("\uFEA9\u0651\u064F", ArabicFixer.Fix("\u062F\u0651\u064F", true, false, false));
    }

    [Fact]
    public void NumbersAndLatinRunsKeepTheirOrder()
    {
        // ain initial, dal final, dal isolated
        Assert.Equal("2024 \uFEA9\uFEAA\uFECB", Fix("\u0639\u062F\u062F 2024"));
        Assert.Equal("\u0662\u0660\u0662\u0664 \uFEA9\uFEAA\uFECB", Fix("\u0639\u062F\u062F 2024", hindu: true));
        // meem-noon, Unity, alef hamza below + lam + alef maksura (no lam-alef), 2024
        Assert.Equal("2024 \uFEF0\uFEDF\uFE87 Unity \uFEE6\uFEE3",
            Fix("\u0645\u0646 Unity \u0625\u0644\u0649 2024"));
    }

    [Fact]
    public void FixesEachLineAndLeavesNonArabicAlone()
    {
        Assert.Equal("\uFE96\uFEF4\uFE91" + Environment.NewLine + "\uFEFB", Fix("\u0628\u064A\u062A\n\u0644\u0627"));
        Assert.Equal("Hello, World 123", Fix("Hello, World 123", true, true, true));
        Assert.Equal("Score: 10", ArabicFixer.Fix("Score: 10", false, true));
        // empty words from extra spaces stay in the run, as spaces
        Assert.Equal(" Score:  10  ", ArabicFixer.Fix(" Score:  10 ", false));
    }
}
