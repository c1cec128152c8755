/*
 * Wraps a single FmeaFormLineBreaks setting that is passed along with an FMEA form.
 */
namespace PelreVio.DTO.Fmea;

public class FmeaFormParameter
{
    public FmeaFormLineBreaks LineBreaks { get; set; }
}
