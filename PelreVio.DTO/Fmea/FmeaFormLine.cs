/*
 * Represents one flattened row of an FMEA form, with fields grouped by step 1 to 6, and adds an
 * extension that prepares the row's text for HTML output. HtmlEncodeFields rewrites every string
 * field of the given instance in place through CustomHtmlEncodeFmeaForm and returns that same
 * instance; the int fields are left unchanged. The helper HTML-encodes the text and then converts
 * a fixed set of encoded markup back into real tags: three styled span openings, the closing span
 * and a bare br. Only that markup survives as HTML. Clone gives a copy to encode when the raw
 * values are still needed.
 */
using System.Net;

namespace PelreVio.DTO.Fmea;

public class FmeaFormLineDto
{
    public int Step1SubjectNo { get; set; }//X.1

    public string? Step1ContinuousImprovements { get; set; }//X-Y

    public string? Step2MainSubject { get; set; }//X.2
    public string? Step2ProcessStep { get; set; }//X.2
    public string? Step2ProcessWorkElement { get; set; }//X.2

    public string? Step3FunctionProcessItem { get; set; }//X.3
    public string? Step3FunctionProcessStep { get; set; }//X.3
    public string? Step3SpecialCharacteristicProduct { get; set; }//X.3
    public string? Step3FunctionProcessWorkElement { get; set; }//X.3

    public string? Step4FailureEffects { get; set; }//X.4(2)
    public int? Step4Significance { get; set; }//X.4(2)
    public string? Step4FailureModeProcessStep { get; set; }//X.4(2)
    public string? Step4SpecialCharacteristicOfFM { get; set; }//X.4(2)
    public string? Step4ErrorCauseWorkElement { get; set; }//X.4(2)

    public string? Step5PreventionControlOfFC { get; set; }//X.5
    public int? Step5Occurrence { get; set; }//X.5
    public string? Step5DetectionControlOfFC { get; set; }//X.5
    public int? Step5Detection { get; set; }//X.5
    public string? Step5ApValue { get; set; }//X.5
    public string? Step5SpecialCharacteristicsProcess { get; set; }//X.5
    public string? Step5FilterCode { get; set; }//X.5

    public string? Step6PreventionAction { get; set; }//X.6
    public string? Step6DetectionAction { get; set; }//X.6
    public string? Step6ResponsiblePerson { get; set; }//X.6
    public string? Step6TargetCompletionDate { get; set; }//X.6
    public string? Step6Status { get; set; }//X.6
    public string? Step6ActionTakenWithPointerToEvidence { get; set; }//X.6
    public string? Step6CompletionDate { get; set; }//X.6
    public int? Step6Significance { get; set; }//X.6
    public int? Step6Occurrence { get; set; }//X.6
    public string? Step6Discovery { get; set; }//X.6
    public string? Step6PfmeaAp { get; set; }//X.6
    public string? Step6SpecialCharacteristics { get; set; }//X.6
    public string? Step6Note { get; set; }//X.6

    /// <summary>
    /// Makes a shallow copy with MemberwiseClone. Every field is a string, int or int?, so the copy
    /// shares no mutable state, and encoding the copy leaves this instance unchanged.
    /// </summary>
    public FmeaFormLineDto Clone()
    {
        return (FmeaFormLineDto)MemberwiseClone();
    }
}

public static class FmeaFormLineDtoExtensions
{
    /// <summary>
    /// Mutates dto and returns it for chaining. Call it only once per instance: a second pass
    /// encodes the ampersands of the first pass's entities again, so &amp;lt; becomes &amp;amp;lt;,
    /// while the allowed tags still come out unchanged.
    /// </summary>
    public static FmeaFormLineDto HtmlEncodeFields(this FmeaFormLineDto dto)
    {
        dto.Step1ContinuousImprovements = CustomHtmlEncodeFmeaForm(dto.Step1ContinuousImprovements);

        dto.Step2MainSubject = CustomHtmlEncodeFmeaForm(dto.Step2MainSubject);
        dto.Step2ProcessStep = CustomHtmlEncodeFmeaForm(dto.Step2ProcessStep);
        dto.Step2ProcessWorkElement = CustomHtmlEncodeFmeaForm(dto.Step2ProcessWorkElement);

        dto.Step3FunctionProcessItem = CustomHtmlEncodeFmeaForm(dto.Step3FunctionProcessItem);
        dto.Step3FunctionProcessStep = CustomHtmlEncodeFmeaForm(dto.Step3FunctionProcessStep);
        dto.Step3SpecialCharacteristicProduct = CustomHtmlEncodeFmeaForm(dto.Step3SpecialCharacteristicProduct);
        dto.Step3FunctionProcessWorkElement = CustomHtmlEncodeFmeaForm(dto.Step3FunctionProcessWorkElement);

        dto.Step4FailureEffects = CustomHtmlEncodeFmeaForm(dto.Step4FailureEffects);
        dto.Step4FailureModeProcessStep = CustomHtmlEncodeFmeaForm(dto.Step4FailureModeProcessStep);
        dto.Step4SpecialCharacteristicOfFM = CustomHtmlEncodeFmeaForm(dto.Step4SpecialCharacteristicOfFM);
        dto.Step4ErrorCauseWorkElement = CustomHtmlEncodeFmeaForm(dto.Step4ErrorCauseWorkElement);

        dto.Step5PreventionControlOfFC = CustomHtmlEncodeFmeaForm(dto.Step5PreventionControlOfFC);
        dto.Step5DetectionControlOfFC = CustomHtmlEncodeFmeaForm(dto.Step5DetectionControlOfFC);
        dto.Step5ApValue = CustomHtmlEncodeFmeaForm(dto.Step5ApValue);
        dto.Step5SpecialCharacteristicsProcess = CustomHtmlEncodeFmeaForm(dto.Step5SpecialCharacteristicsProcess);
        dto.Step5FilterCode = CustomHtmlEncodeFmeaForm(dto.Step5FilterCode);

        dto.Step6PreventionAction = CustomHtmlEncodeFmeaForm(dto.Step6PreventionAction);
        dto.Step6DetectionAction = CustomHtmlEncodeFmeaForm(dto.Step6DetectionAction);
        dto.Step6ResponsiblePerson = CustomHtmlEncodeFmeaForm(dto.Step6ResponsiblePerson);
        dto.Step6TargetCompletionDate = CustomHtmlEncodeFmeaForm(dto.Step6TargetCompletionDate);
        dto.Step6Status = CustomHtmlEncodeFmeaForm(dto.Step6Status);
        dto.Step6ActionTakenWithPointerToEvidence = CustomHtmlEncodeFmeaForm(dto.Step6ActionTakenWithPointerToEvidence);
        dto.Step6CompletionDate = CustomHtmlEncodeFmeaForm(dto.Step6CompletionDate);
        dto.Step6Discovery = CustomHtmlEncodeFmeaForm(dto.Step6Discovery);
        dto.Step6PfmeaAp = CustomHtmlEncodeFmeaForm(dto.Step6PfmeaAp);
        dto.Step6SpecialCharacteristics = CustomHtmlEncodeFmeaForm(dto.Step6SpecialCharacteristics);
        dto.Step6Note = CustomHtmlEncodeFmeaForm(dto.Step6Note);

        return dto;
    }

    /// <summary>
    /// Returns null for null input, and an empty string stays empty. For example, "x&lt;br&gt;y" is
    /// encoded to "x&amp;lt;br&amp;gt;y" and restored to "x&lt;br&gt;y". "&lt;br/&gt;",
    /// "&lt;BR&gt;" and a span with any other style text stay encoded, because each Replace matches
    /// exact text. Every encoded closing span is restored, whether or not an allowed opening span
    /// comes before it.
    /// </summary>
    private static string? CustomHtmlEncodeFmeaForm(string? input)
    {
        if (input is null)
        {
            return null;
        }

        // The search strings rely on WebUtility.HtmlEncode writing < and > as &lt; and &gt; and
        // the apostrophe as &#39;. If the encoder's output changed, these tags would no longer be
        // restored.
        return WebUtility.HtmlEncode(input)
           //HtmlEncode-ból a 3 típusú <span style='color: *'></span> elemtípus enkódolt részei visszaalakítása HTML elemmé
           .Replace("&lt;span style=&#39;color: #70ad47;&#39;&gt;", "<span style='color: #70ad47;'>")
           .Replace("&lt;span style=&#39;color: #3390ff;&#39;&gt;", "<span style='color: #3390ff;'>")
           .Replace("&lt;span style=&#39;color: #ff0000;&#39;&gt;", "<span style='color: #ff0000;'>")
           .Replace("&lt;/span&gt;", "</span>")
           .Replace("&lt;br&gt;", "<br>");
    }
}
