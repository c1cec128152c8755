/*
 * Loads the FMEA form lines for the routed FmeaId from the API and binds them, after per-line HTML
 * encoding, to a grid that offers Excel, PDF and CSV export. Each export handler starts its
 * progress button, runs the grid export and then ends the progress. Only the Excel path rewrites
 * the data, working on clones whose encoded text is turned back into plain characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Net;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;

using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.SplitButtons;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Buttons;

using Newtonsoft.Json;

using PelreVio.Client.Helper;
using PelreVio.DTO;
using PelreVio.DTO.Fmea;
using PelreVio.Translations;

namespace PelreVio.Client.Pages.FMEA.Form
{
	[Microsoft.AspNetCore.Authorization.Authorize]
	[Microsoft.AspNetCore.Components.Route("/fmea/{FmeaId:int}/form/")]
	public partial class Form : ComponentBase
	{
		[Parameter] public int FmeaId { get; set; }
		[Inject]
		private IJSRuntime JSRuntime { get; set; } = null!;
		[Inject]
		private ISmartAPI SmartApi { get; set; } = null!;
		public List<FmeaFormLineDto> FormData { get; set; } = new List<FmeaFormLineDto>();
        private SfGrid<FmeaFormLineDto>? gridRef { get; set; }
        private SfProgressButton btnExcelExport { get; set; }  // Defined in the Form.razor as well
        private SfProgressButton btnPdfExport { get; set; }  // Defined in the Form.razor as well
        private SfProgressButton btnCsvExport { get; set; }  // Defined in the Form.razor as well

        protected override async Task OnInitializedAsync()
        {
            // The API result is copied into a List so that ForEach can be used on it.
            var lines = (await SmartApi.FmeaFormGETAsync(FmeaId)).ToList();

			// Every line is encoded before FormData is assigned, so the grid only ever gets
			// processed lines.
			lines.ForEach(f => { f.HtmlEncodeFields(); });
			FormData = lines;
		}

        private async Task ExportAsExcel()
		{
            await btnExcelExport.StartAsync(0); // Start the Loading effect.
            var excelExportProperties = new ExcelExportProperties();
            // Converting clones rather than the FormData items keeps the grid's own text encoded.
            var clonedFormData = FormData.Select(item => item.Clone()).ToList();

			foreach (FmeaFormLineDto f in clonedFormData)
			{
				foreach (PropertyInfo prop in f.GetType().GetProperties()) // Get all properties of the object
				{
					// Only string-typed properties are converted; all others and null or empty
					// strings are left as they are.
					if (prop.PropertyType == typeof(string)) // Process all (here: HTML encoded) strings only
					{
						var value = prop.GetValue(f) as string;

						if (!string.IsNullOrEmpty(value))
						{
							// For example, "M&uuml;ller<br>Test" becomes "Müller" and "Test" on
							// two lines; other entities such as "&amp;" stay unchanged.
							value = value.Replace("<br>", "\n").Replace("&auml;", "ä").Replace("&ouml;", "ö").Replace("&uuml;", "ü").Replace("&Auml;", "Ä").Replace("&Ouml;", "Ö").Replace("&Uuml;", "Ü").Replace("&szlig;", "ß");
                            prop.SetValue(f, value);
						}
					}
				}
			}

            // Setting DataSource makes the Excel export use the converted clones instead of the
            // grid's data.
            excelExportProperties.DataSource = clonedFormData;
            await gridRef.ExportToExcelAsync(excelExportProperties);
			await btnExcelExport.EndProgressAsync(); // End the Loading effect.
		}

		private async Task ExportAsPdf()
		{
			await btnPdfExport.StartAsync(0); // Start the Loading effect.
			// PDF and CSV exports use the grid's data as is, without the entity conversion.
			await gridRef.ExportToPdfAsync();
			await btnPdfExport.EndProgressAsync(); // End the Loading effect.
		}


		private async Task ExportAsCsv()
		{
			await btnCsvExport.StartAsync(0); // Start the Loading effect.
			await gridRef.ExportToCsvAsync();
			await btnCsvExport.EndProgressAsync(); // End the Loading effect.
		}
	}
}
