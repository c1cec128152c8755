/*
 * Holds one parameter value with an optional translation key, symbol and visibility scope, and
 * resolves its display text through a localizer.
 */
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Fmea
{
    public class ParameterDto
    {
        [Key]
        public int ParameterId { get; set; }
        public string? Value { get; set; }
        public string? Translation { get; set; }
        public string? Symbol { get; set; }
        public string? SymbolTranslation { get; set; }
        public ParameterVisiblityEnum Visibility { get; set; }

        /// <summary>
        /// Treats Translation as a key for the localizer and falls back to Value only when it is
        /// null; an empty key still goes to the localizer, and the LocalizedString converts
        /// implicitly to text.
        /// </summary>
        public string? GetTranslation(IStringLocalizer localizer)
        {
            if (Translation != null)
            {
                return localizer.GetString(Translation);
            }
            else
            {
                return Value;
            }
        }
    }
}
