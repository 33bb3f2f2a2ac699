/*
 * Renders one performance factor as a row with an info-icon tooltip, the factor's code and
 * description, and three buttons that set its level to NA, LOW or HIGH. The component copies its
 * two parameters into an injected view model and subscribes to that model's PropertyChanged event,
 * so a change in the model triggers a re-render. It asks the model to load the stored level on
 * first initialization and again whenever parameters are set. Each button passes its own level to
 * the model's OnPifSelected, and a button is highlighted when its level matches the model's
 * SelectedPifLevel.
 */
using System;
using System.Threading.Tasks;
using Comet.Model.PerformanceFactor;
using Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Investigation.PifRow
{
    [Layout(typeof(Shared.MainLayout))]
    public class PifRow : ComponentBase
    {
        #region Methods

        /// <summary>
        /// The markup is built directly with RenderTreeBuilder. The integer sequence numbers
        /// identify source positions so that render diffs can match frames between renders, so new
        /// frames need fresh numbers rather than a renumbering of the existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "pif-row");
            __builder.OpenComponent<SfTooltip>(2);
            // The tooltip reads ViewModel.PerformanceFactor. OnInitializedAsync assigns it
            // synchronously before its first await, so it is already set on the first render.
            __builder.AddComponentParameter(3, "Content", this.ViewModel.ToolTip);
            __builder.AddComponentParameter(4, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(5, "<i class=\"far fa-info-circle mr-2\"></i>");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(6, "\r\n    ");
            __builder.OpenElement(7, "span");
            __builder.AddAttribute(8, "class", "font-weight-bold mr-2 job-title");
            // Code and description are read from the parameter itself, not through the view model,
            // so the parent must supply PerformanceFactor.
            __builder.AddContent(9, this.PerformanceFactor.Code);
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n    ");
            __builder.OpenElement(11, "span");
            __builder.AddContent(12, this.PerformanceFactor.PerformanceFactorDescription);
            __builder.CloseElement();
            __builder.AddMarkupContent(13, "\r\n\r\n    ");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "d-flex ml-auto");
            __builder.OpenComponent<SfButton>(16);
            // The callback is created with this component as receiver, so Blazor re-renders the
            // row once the awaited OnPifSelected completes.
            __builder.AddComponentParameter(17, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
            {
                await ViewModel.OnPifSelected(PifRowViewModel.PifLevel.NA);
            }));
            // All three buttons share IsDisabled, which the view model derives from the
            // investigation's closed or deleted flags and also switches on during a save.
            __builder.AddComponentParameter(18, "Disabled", ViewModel.IsDisabled);
            // Only the button whose level equals SelectedPifLevel gets its class. For example, a
            // stored record with IsMajor true gives HIGH, so only the third button gets
            // "high-selected" and the other two get an empty class.
            __builder.AddComponentParameter(19, "CssClass", ViewModel.SelectedPifLevel == PifRowViewModel.PifLevel.NA ? "na-selected" : "");
            __builder.AddComponentParameter(20, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddContent(21, global::Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis.NA);
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(22, "\r\n        ");
            __builder.OpenComponent<SfButton>(23);
            __builder.AddComponentParameter(24, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
            {
                await ViewModel.OnPifSelected(PifRowViewModel.PifLevel.LOW);
            }));
            __builder.AddComponentParameter(25, "Disabled", ViewModel.IsDisabled);
            __builder.AddComponentParameter(26, "CssClass", ViewModel.SelectedPifLevel == PifRowViewModel.PifLevel.LOW ? "low-selected" : "");
            __builder.AddComponentParameter(27, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddContent(28, global::Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis.LOW);
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(29, "\r\n        ");
            __builder.OpenComponent<SfButton>(30);
            __builder.AddComponentParameter(31, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
            {
                await ViewModel.OnPifSelected(PifRowViewModel.PifLevel.HIGH);
            }));
            __builder.AddComponentParameter(32, "Disabled", ViewModel.IsDisabled);
            __builder.AddComponentParameter(33, "CssClass", ViewModel.SelectedPifLevel == PifRowViewModel.PifLevel.HIGH ? "high-selected" : "");
            __builder.AddComponentParameter(34, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddContent(35, global::Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis.HIGH);
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        
        #pragma warning disable 1998
        /// <summary>
        /// The handler is attached before the parameters are copied in, so property changes made
        /// during initialization are already observed.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // StateHasChanged is routed through InvokeAsync because changes can arrive from the
            // investigation subscription or after awaits, outside the renderer's context.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            // Both ids must be assigned before InitAsync, because GetPif uses them to look up the
            // stored link.
            ViewModel.CometFactorId = CometFactorId;
            ViewModel.PerformanceFactor = PerformanceFactor;
            await ViewModel.InitAsync();
        }

        /// <summary>
        /// In Blazor this also runs right after OnInitializedAsync, so GetPif runs twice on the
        /// first load. On later parent renders it reloads the level for whatever ids are passed.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            ViewModel.PerformanceFactor = PerformanceFactor;
            ViewModel.CometFactorId = CometFactorId;
            await ViewModel.GetPif();
        }
        #pragma warning restore 1998
        
        #endregion

        #region Parameters

        [Parameter]
        public Guid CometFactorId { get; set; }

        [Parameter]
        public PerformanceFactorModel PerformanceFactor { get; set; }

        /// <summary>
        /// The instance comes from dependency injection, so its lifetime, and whether rows share
        /// it, depends on how it is registered.
        /// </summary>
        [Inject]
        private PifRowViewModel ViewModel { get; set; }

        #endregion
    }
}
