/*
 * Builds the master-data page for one FMEA as an authorized route using interactive auto render
 * mode: a title, an error alert, an accordion of six sections and a closing style block.
 * BuildRenderTree lays out the frame and hands the accordion body to RenderAccordionItems.
 * RenderAccordionItems renders the scope-definition item directly and the other five through
 * RenderSection. Section bodies come from RenderScopeDefinition, the generic MasterDataTable and
 * RenderLessonsLearned. All of them read the fields filled by OnInitializedAsync, so before
 * loading ends or after it fails they see unset lists and the initial masterData.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.DTO.Fmea;
using Syncfusion.Blazor.Navigations;

namespace PelreVio.Client.Pages.FMEA.MasterData
{
    [Authorize]
    [Route("/fmea/{FmeaId:int}/master-data/")]
    [MasterData.InteractiveAutoRenderMode]
    public partial class MasterData : ComponentBase
    {
        /// <summary>
        /// CSS appended as raw markup after the accordion; it sets spacing on the wrapper and form
        /// groups, offsets the right-hand floating button, and lets the delete confirmation dialog
        /// overflow its target while capping its height at 150px.
        /// </summary>
        private const string PageStyle = @"<style>
    .control-wrapper {
        max-width: 100%;
        margin: 0 auto;
        padding: 10px 0px 0px;
    }

    .sm-formgroup {
        margin-top: 25px !important;
    }

    .e-label-position-top {
        margin-top: 0 !important;
    }

    .e-fab.e-btn.e-fab-right {
        right: 40px;
    }

    /* Popup Delete Confirmation Modal */
    .e-dlg-target.e-scroll-disabled {
        overflow: visible !important;
        overflow-x: visible !important;
        overflow-y: visible !important;
    }

    .e-dialog {
        max-height: 150px !important;
    }

</style>";

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diff can match frames between
        /// renders; the optional alert keeps its own numbers 4 to 7, so showing or hiding it does
        /// not shift the frames after it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, "MasterData")));
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");
            builder.AddMarkupContent(3, "<h3>MasterData</h3>");

            // errorMessage holds the message of any exception caught while loading, and the alert
            // appears only when it is non-empty.
            if (errorMessage != string.Empty)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "alert alert-danger");
                builder.OpenElement(6, "h4");
                builder.AddContent(7, errorMessage);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-lg-12 control-section");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "control-wrapper");
            builder.OpenComponent<SfAccordion>(12);
            // SfAccordion expects an AccordionItems component as its child, so that wrapper is
            // opened here and its content is delegated to RenderAccordionItems.
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(accordion =>
            {
                accordion.OpenComponent<AccordionItems>(0);
                accordion.AddAttribute(1, "ChildContent", (RenderFragment)RenderAccordionItems);
                accordion.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(14, "\r\n\r\n");
            builder.AddMarkupContent(15, PageStyle);
        }

        /// <summary>
        /// The first item is expanded by default; the five table sections get outer sequences 4 to
        /// 8, one per RenderSection call.
        /// </summary>
        private void RenderAccordionItems(RenderTreeBuilder items)
        {
            items.OpenComponent<AccordionItem>(0);
            items.AddComponentParameter(1, "Expanded", true);
            items.AddAttribute(2, "HeaderTemplate", (RenderFragment)(header => header.AddMarkupContent(0, "<h6>1. SCOPE DEFINITION</h6>")));
            items.AddAttribute(3, "ContentTemplate", (RenderFragment)RenderScopeDefinition);
            items.CloseComponent();

            // A list that is still null, such as on a render before loading finishes or after a
            // failed load, gives a null count, which hides the badge; section 5 instead uses the
            // separately fetched lessonsLearndCount.
            RenderSection(items, 4, "2. Legal and regulatory requirements e.g. FMVSS, ECE, GB", legalReqList?.Count, MasterDataTable<_2LegalRequirementsTable>());
            RenderSection(items, 5, "3. Special characteristics e.g. safety / function", specialCharaList?.Count, MasterDataTable<_3SpecialCharacteristicsTable>());
            RenderSection(items, 6, "4. Interfaces", interfaceList?.Count, MasterDataTable<_4InterfaceTable>());
            RenderSection(items, 7, "5. Lessons learned (benchmark) of comparable products", lessonsLearndCount, RenderLessonsLearned);
            RenderSection(items, 8, "6. Resources e.g. project hours", resouceList?.Count, MasterDataTable<_6ResourcesTable>());
        }

        /// <summary>
        /// The region gives each call its own sequence space, so the inner numbers can restart at 0
        /// without colliding with those of the other sections on the same builder.
        /// </summary>
        private void RenderSection(RenderTreeBuilder items, int sequence, string title, int? count, RenderFragment content)
        {
            items.OpenRegion(sequence);
            items.OpenComponent<AccordionItem>(0);
            items.AddAttribute(1, "HeaderTemplate", (RenderFragment)(header =>
            {
                header.OpenElement(0, "h6");
                header.AddContent(1, title);
                // For example, a count of 3 renders the title followed by a light badge reading 3;
                // a count of 0 still shows a 0 badge, and only null omits it.
                if (count.HasValue)
                {
                    header.OpenElement(2, "span");
                    header.AddAttribute(3, "class", "badge text-bg-light");
                    header.AddContent(4, count);
                    header.CloseElement();
                }
                header.CloseElement();
            }));
            items.AddAttribute(2, "ContentTemplate", content);
            items.CloseComponent();
            items.CloseRegion();
        }

        /// <summary>
        /// Both child components get the write flag and the current error message; the first is
        /// keyed by FmeaId, the second gets the whole masterData object.
        /// </summary>
        private void RenderScopeDefinition(RenderTreeBuilder content)
        {
            content.OpenComponent<_0FmeaData>(0);
            content.AddComponentParameter(1, "HasWritePermissions", hasWritePermissions);
            content.AddComponentParameter(2, "FmeaId", FmeaId);
            content.AddComponentParameter(3, "ErrorMessage", errorMessage);
            content.CloseComponent();

            content.OpenComponent<_1ScopeDefinition>(4);
            content.AddComponentParameter(5, "HasWritePermissions", hasWritePermissions);
            content.AddComponentParameter(6, "MasterData", masterData);
            content.AddComponentParameter(7, "ErrorMessage", errorMessage);
            content.CloseComponent();
        }

        /// <summary>
        /// The fragment is evaluated at render time, so it reads masterData as it is then; when
        /// masterData is null it renders nothing.
        /// </summary>
        private RenderFragment MasterDataTable<TTable>() where TTable : IComponent => content =>
        {
            if (masterData != null)
            {
                content.OpenComponent<TTable>(0);
                content.AddComponentParameter(1, "HasWritePermissions", hasWritePermissions);
                content.AddComponentParameter(2, "MasterDataId", masterData.MasterDataId);
                content.CloseComponent();
            }
        };

        /// <summary>
        /// Nothing is rendered until both the master data and the lessons-learned records are
        /// available.
        /// </summary>
        private void RenderLessonsLearned(RenderTreeBuilder content)
        {
            if (masterData == null || lessonsLearnd == null)
            {
                return;
            }

            // Each record gets its header component, then two rows of two panels; the sequence
            // numbers repeat on every pass, as they do for any loop in a render tree.
            foreach (var c in lessonsLearnd)
            {
                content.OpenComponent<_5_0LessonsLearnd>(0);
                content.AddComponentParameter(1, "HasWritePermissions", hasWritePermissions);
                content.AddComponentParameter(2, "LessonsLearnd", c);
                content.AddComponentParameter(3, "ErrorMessage", errorMessage);
                content.CloseComponent();

                content.OpenElement(4, "div");
                content.AddAttribute(5, "class", "row");
                RenderLessonsLearnedPanel(content, 6, "TOP Customer complaints", c, LessonsLearnedTypeEnum.CustomerComplaint);
                RenderLessonsLearnedPanel(content, 7, "TOP Warranty cases", c, LessonsLearnedTypeEnum.WarrantyCases);
                content.CloseElement();

                content.OpenElement(8, "div");
                content.AddAttribute(9, "class", "row");
                RenderLessonsLearnedPanel(content, 10, "TOP 5 Scrap (Type of error (FM))", c, LessonsLearnedTypeEnum.Scrap);
                RenderLessonsLearnedPanel(content, 11, "TOP 5 Rework (Failure Mode (FM))", c, LessonsLearnedTypeEnum.Rework);
                content.CloseElement();
            }
        }

        /// <summary>
        /// All four panels use the same _5LLCustomerComplaints component, and LLType tells it which
        /// category to handle; the region lets the four calls share inner sequences 0 to 9.
        /// </summary>
        private void RenderLessonsLearnedPanel(RenderTreeBuilder content, int sequence, string heading, FmeaMDLLComparableProductsDto lessonsLearned, LessonsLearnedTypeEnum type)
        {
            content.OpenRegion(sequence);
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "col-md-6");
            content.AddAttribute(2, "style", "margin-bottom: 5px;");
            content.OpenElement(3, "h5");
            content.AddContent(4, heading);
            content.CloseElement();
            content.OpenComponent<_5LLCustomerComplaints>(5);
            content.AddComponentParameter(6, "HasWritePermissions", hasWritePermissions);
            content.AddComponentParameter(7, "LessonsLearned", lessonsLearned);
            content.AddComponentParameter(8, "MasterDataId", masterData.MasterDataId);
            content.AddComponentParameter(9, "LLType", type);
            content.CloseComponent();
            content.CloseElement();
            content.CloseRegion();
        }

        /// <summary>
        /// Nested attribute applied to the page class that sets its render mode to InteractiveAuto.
        /// </summary>
        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
        }
    }
}
