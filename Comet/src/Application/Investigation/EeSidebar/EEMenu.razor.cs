/*
 * Builds the expert extension sidebar in code. While the injected view model is loading it shows a
 * spinner; otherwise it shows a header with a close button and the extension and investigation
 * names, plus a tab strip between left and right scroll paddles. Four tabs each host an
 * EEConsiderations grid fed from a view model list, and the fifth shows witness interview notes
 * through EEConsiderationInfoItems. OnInitializedAsync links view model change notifications to
 * re-rendering before loading data for ExtensionInvestigationId.
 */
using Comet.Model;
using Comet.Model.ExtensionCategoryQuestion;
using Comet.Application.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Spinner;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.Investigation.EeSidebar
{
    [Layout(typeof(Shared.MainLayout))]
    public class EEMenu : ComponentBase, IDisposable
    {
        /// <summary>
        /// Valueless attribute put on emitted elements so this component's isolated styles match
        /// them.
        /// </summary>
        private const string ScopeAttribute = "b-o8e2kixvfi";

        [Inject] private EEMenuViewModel ViewModel { get; set; }
        /// <summary>
        /// Read only in OnInitializedAsync, so a later change of this parameter does not reload the
        /// view model.
        /// </summary>
        [Parameter]
        public Guid ExtensionInvestigationId { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The header and tabs render once loaded; while loading, the spinner shows instead.
            if (!ViewModel.IsLoading)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "EE-header-container");
                builder.AddAttribute(2, ScopeAttribute);
                builder.OpenComponent<SfButton>(3);
                builder.AddComponentParameter(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CloseSidebar));
                builder.AddComponentParameter(5, "CssClass", "e-link");
                builder.AddComponentParameter(6, "IconCss", "far fa-times");
                builder.CloseComponent();
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "mr-1 primary-link");
                builder.AddAttribute(9, ScopeAttribute);
                builder.AddContent(10, InvestigationResources.ExpertExtensions);
                builder.CloseElement();
                builder.OpenElement(11, "span");
                builder.AddAttribute(12, ScopeAttribute);
                // Renders as the extension name, a spaced dash, then the investigation name.
                builder.AddContent(13, ViewModel.ExtensionName);
                builder.AddContent(14, " - ");
                builder.AddContent(15, ViewModel.ExtensionInvestigationName);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "id", "investigation-stepper");
                builder.AddAttribute(18, "class", "investigation-stepper");
                builder.AddAttribute(19, ScopeAttribute);
                builder.OpenElement(20, "i");
                builder.AddAttribute(21, "class", "paddle left-paddle fas fa-arrow-circle-left primary-text");
                // The paddles sit on either side of the SfTab inside the stepper div and hand
                // scrolling to the view model.
                builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ScrollLeft));
                builder.AddAttribute(23, ScopeAttribute);
                builder.CloseElement();
                builder.OpenComponent<SfTab>(24);
                builder.AddAttribute(25, "ChildContent", (RenderFragment)(tab =>
                {
                    tab.OpenComponent<TabItems>(0);
                    tab.AddAttribute(1, "ChildContent", (RenderFragment)BuildTabs);
                    tab.CloseComponent();
                }));
                builder.CloseComponent();
                builder.OpenElement(26, "i");
                builder.AddAttribute(27, "class", "paddle right-paddle fas fa-arrow-circle-right primary-text");
                builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ScrollRight));
                builder.AddAttribute(29, ScopeAttribute);
                builder.CloseElement();
                builder.CloseElement();
                // Returning here keeps the spinner out of the loaded tree. The spinner uses
                // sequence numbers 30 to 33, so they never overlap the loaded branch's 0 to 29.
                return;
            }

            builder.OpenComponent<SfSpinner>(30);
            builder.AddComponentParameter(31, "Size", "60");
            builder.AddComponentParameter(32, "Visible", true);
            builder.AddComponentParameter(33, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
        }

        /// <summary>
        /// AddTab wraps each tab in its own region, so 0 to 4 only order the tabs. Each list is
        /// read from the view model at render time and passed by reference.
        /// </summary>
        private void BuildTabs(RenderTreeBuilder builder)
        {
            AddTab(builder, 0, InvestigationResources.SceneManagement, ConsiderationsContent(ViewModel.SceneManagement));
            AddTab(builder, 1, InvestigationResources.Equipment, ConsiderationsContent(ViewModel.Equipment));
            AddTab(builder, 2, InvestigationResources.Personnel, ConsiderationsContent(ViewModel.Personnel));
            AddTab(builder, 3, InvestigationResources.Documents, ConsiderationsContent(ViewModel.Documents));
            // This tab renders EEConsiderationInfoItems with InfoItemNotes instead of the
            // considerations grid.
            AddTab(builder, 4, InvestigationResources.WitnessInterviews, content =>
            {
                content.OpenComponent<EEConsiderationInfoItems>(0);
                content.AddComponentParameter(1, "InfoItemNotes", ViewModel.WitnessInterviews);
                content.CloseComponent();
            });
        }

        /// <summary>
        /// Returns a fragment that captures the given list and renders an EEConsiderations grid for
        /// it, naming the parameter through nameof so it follows a rename.
        /// </summary>
        private static RenderFragment ConsiderationsContent(List<ExtensionCategoryQuestionModel> considerations) => content =>
        {
            content.OpenComponent<EEConsiderations>(0);
            content.AddComponentParameter(1, nameof(EEConsiderations.Considerations), considerations);
            content.CloseComponent();
        };

        private static void AddTab(RenderTreeBuilder builder, int sequence, string header, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TabItem>(0);
            // The header is a template that renders the plain header text; content is used as
            // given.
            builder.AddAttribute(1, "HeaderTemplate", (RenderFragment)(headerBuilder => headerBuilder.AddContent(0, header)));
            builder.AddAttribute(2, "ContentTemplate", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync is not awaited, so the handler queues a re-render and returns at once.
            ViewModel.PropertyChanged += ((sender, e) =>
            {
                InvokeAsync(StateHasChanged);
            });

            // Blazor renders once while this await is pending, so the spinner shows if IsLoading
            // is already true; the handler above picks up changes raised during loading.
            await ViewModel.InitAsync(ExtensionInvestigationId);
        }

        public void Dispose()
        {
            // Finalization is suppressed for this component before the view model it holds is
            // disposed.
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }
    }
}
