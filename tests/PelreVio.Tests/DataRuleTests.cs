/*
 * Unit tests of the DTO rules, run with no server or page. They cover the AP lookup in ApValues,
 * the AP and the highest severity of a failure cause found through the links of the failure
 * network, and the HTML encoding of form lines. The network tests use plain lists of link DTOs in
 * which effect 3, with severity 10, hangs on a different mode. A result built on 10 would
 * therefore show that links of other modes were counted.
 */
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Shared;

namespace PelreVio.Tests;

/// <summary>
/// The rules of the data classes that the failure net, the actions and the form rest on.
/// </summary>
public class DataRuleTests
{
    [Fact]
    public void ApValue_comes_from_the_table_not_from_the_product_of_the_ratings()
    {
        // Both (10, 2, 5) and (4, 5, 5) multiply to 100, yet they give Medium and Low, so the AP
        // cannot be the product of severity, occurrence and detection.
        Assert.Equal(ApValues.ApEnum.Medium, ApValues.GetApValue(10, 2, 5));
        Assert.Equal(ApValues.ApEnum.Low, ApValues.GetApValue(4, 5, 5));
        // With severity 8 and occurrence 4, the table switches from Medium to High between
        // detection 6 and detection 7.
        Assert.Equal(ApValues.ApEnum.High, ApValues.GetApValue(8, 4, 7));
        Assert.Equal(ApValues.ApEnum.Medium, ApValues.GetApValue(8, 4, 6));
    }

    [Fact]
    public void ApValue_rejects_ratings_outside_one_to_ten_naming_the_first_one()
    {
        // The arguments are severity, occurrence and detection. All three are out of range here,
        // and the exception names severity, the first of them.
        Assert.Equal("severity", Assert.Throws<ArgumentOutOfRangeException>(() => ApValues.GetApValue(0, 11, 11)).ParamName);
        // Severity 10 is the upper bound and still valid, so occurrence 11 is reported before
        // detection 0.
        Assert.Equal("occurrence", Assert.Throws<ArgumentOutOfRangeException>(() => ApValues.GetApValue(10, 11, 0)).ParamName);
        // Only detection is out of range here; 1 is valid for severity and occurrence.
        Assert.Equal("detection", Assert.Throws<ArgumentOutOfRangeException>(() => ApValues.GetApValue(1, 1, -1)).ParamName);
    }

    /// <summary>
    /// Mode 5 links to effects 1 and 2, and effect 3 links only to mode 6. Effect 1 has no
    /// severity, so for mode 5 the highest severity is 8.
    /// </summary>
    private static (Lvl2FailureModeDto mode, List<INetworkLvl1Lvl2> network, List<ILvl1FailureEffect> effects) Net()
    {
        var mode = new Lvl2FailureModeDto { Lvl2FailureModeId = 5, ProcessIdsControlPlanRelevant = [] };
        var network = new List<INetworkLvl1Lvl2>
        {
            new NetworkLvl1Lvl2Dto { Lvl1FailureEffectId = 1, Lvl2FailureModeId = 5 },
            new NetworkLvl1Lvl2Dto { Lvl1FailureEffectId = 2, Lvl2FailureModeId = 5 },
            new NetworkLvl1Lvl2Dto { Lvl1FailureEffectId = 3, Lvl2FailureModeId = 6 },
        };
        var effects = new List<ILvl1FailureEffect>
        {
            new Lvl1FailureEffectDto { Lvl1FailureEffectId = 1, Severity = null },
            new Lvl1FailureEffectDto { Lvl1FailureEffectId = 2, Severity = 8 },
            new Lvl1FailureEffectDto { Lvl1FailureEffectId = 3, Severity = 10 },
        };
        return (mode, network, effects);
    }

    [Fact]
    public void Failure_net_ap_takes_the_highest_severity_linked_to_the_mode()
    {
        var (mode, network, effects) = Net();
        var cause = new Lvl3FailureCauseDto { OccurrenceOfTheFC = 4, DetectionOfTheFcFm = 7 };

        // Effect 3 (severity 10) hangs on another mode; 8 is the highest linked to mode 5.
        Assert.Equal(ApValues.ApEnum.High, cause.GetApValue(mode, network, effects));
        // Detection 6 with the same severity 8 and occurrence 4 gives Medium, as the direct table
        // lookup does.
        cause.DetectionOfTheFcFm = 6;
        Assert.Equal(ApValues.ApEnum.Medium, cause.GetApValue(mode, network, effects));
    }

    [Fact]
    public void Failure_net_ap_is_null_without_ratings_links_or_positive_values()
    {
        var (mode, network, effects) = Net();

        // Called on a null cause, it returns null without throwing, which shows GetApValue is an
        // extension method; an instance call on null would throw.
        Assert.Null(((Lvl3FailureCauseDto?)null)!.GetApValue(mode, network, effects));
        // The cause has no detection rating.
        Assert.Null(new Lvl3FailureCauseDto { OccurrenceOfTheFC = 4 }.GetApValue(mode, network, effects));
        // Mode 9 has no link to any effect, so there is no severity to rate with.
        Assert.Null(new Lvl3FailureCauseDto { OccurrenceOfTheFC = 4, DetectionOfTheFcFm = 7 }
            .GetApValue(new Lvl2FailureModeDto { Lvl2FailureModeId = 9, ProcessIdsControlPlanRelevant = [] }, network, effects));
        // An occurrence of 0 gives null here, whereas ApValues.GetApValue throws for a rating of
        // 0.
        Assert.Null(new Lvl3FailureCauseDto { OccurrenceOfTheFC = 0, DetectionOfTheFcFm = 7 }.GetApValue(mode, network, effects));
    }

    [Fact]
    public void SeverityMax_follows_the_cause_through_both_networks()
    {
        var cause = new Lvl3FailureCauseDto { Lvl3FailureCauseId = 30 };
        var lvl2Lvl3 = new List<NetworkLvl2Lvl3Dto> { new() { Lvl2FailureModeId = 5, Lvl3FailureCauseId = 30 }, new() { Lvl2FailureModeId = 6, Lvl3FailureCauseId = 31 } };
        var lvl1Lvl2 = new List<NetworkLvl1Lvl2Dto> { new() { Lvl1FailureEffectId = 1, Lvl2FailureModeId = 5 }, new() { Lvl1FailureEffectId = 2, Lvl2FailureModeId = 5 }, new() { Lvl1FailureEffectId = 3, Lvl2FailureModeId = 6 } };
        var lvl1 = new List<Lvl1FailureEffectDto> { new() { Lvl1FailureEffectId = 1, Severity = 4 }, new() { Lvl1FailureEffectId = 2, Severity = 8 }, new() { Lvl1FailureEffectId = 3, Severity = 10 } };

        // Cause 30 reaches mode 5, which links to effects 1 and 2 with severities 4 and 8, so the
        // result is 8. Effect 3 (severity 10) is reached only through mode 6 and cause 31.
        Assert.Equal(8, cause.SeverityMax(lvl2Lvl3, lvl1Lvl2, lvl1));
        // Cause 99 appears in no mode-to-cause link.
        Assert.Null(new Lvl3FailureCauseDto { Lvl3FailureCauseId = 99 }.SeverityMax(lvl2Lvl3, lvl1Lvl2, lvl1));
        // With no effect-to-mode links, the modes of cause 30 reach no effect.
        Assert.Null(cause.SeverityMax(lvl2Lvl3, [], lvl1));
    }

    [Fact]
    public void HtmlEncodeFields_encodes_text_but_keeps_the_form_markup()
    {
        var line = new FmeaFormLineDto
        {
            Step2MainSubject = "<b>A & B</b>",
            Step4FailureEffects = "<span style='color: #ff0000;'>x</span><br>y",
            Step5ApValue = null,
        }.HtmlEncodeFields();

        // Plain text such as the main subject is fully encoded, the ampersand included.
        Assert.Equal("&lt;b&gt;A &amp; B&lt;/b&gt;", line.Step2MainSubject);
        // The effects field keeps its span with a colour style and its br as markup.
        Assert.Equal("<span style='color: #ff0000;'>x</span><br>y", line.Step4FailureEffects);
        // A null field stays null rather than becoming an empty string.
        Assert.Null(line.Step5ApValue);
    }
}
