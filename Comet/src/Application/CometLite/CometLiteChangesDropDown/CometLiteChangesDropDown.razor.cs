/*
 * Renders a grouped Syncfusion dropdown of available changes that acts as a picker rather than a
 * stored choice: picking an item asks the view model to assign that change to the event, and
 * closing the popup clears the selection. Init hands the view model the investigation and event
 * ids and subscribes it to the service's change lists, and PropertyChanged from the view model
 * re-renders the component. The selected value is two-way bound to
 * ChangeSelectionModel.InvestigationChangeId. A captured component reference lets ClearDropdown
 * reach the Syncfusion instance.
 */
using System.Linq.Expressions;
using Comet.Model.InvestigationChange;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Syncfusion.Blazor.DropDowns;
using DiscoverAndAnalyseResources = Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse.DiscoverAndAnalyse;

namespace Comet.Application.CometLite.CometLiteChangesDropDown
{
    [Layout(typeof(MainLayout))]
    public class CometLiteChangesDropDown : ComponentBase
    {
        #region Parameters

        [Parameter] public Guid InvestigationId { get; set; }
        [Parameter] public Guid EventId { get; set; }
        [Parameter] public bool IsEdit { get; set; }
        [Inject] IJSRuntime JSRuntime { get; set; }
        [Inject] private CometLiteChangesDropDownViewModel ViewModel { get; set; }
        /// <summary>
        /// Set by the component reference capture during rendering, so it is null until the first
        /// render completes; only event callbacks use it.
        /// </summary>
        public SfDropDownList<Guid?, InvestigationChangeModel> ChangesDropDown { get; set; }

        #endregion

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
            ViewModel.Init(InvestigationId, EventId);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Runs on every popup close, whether or not an item was picked, and resets the list to its
        /// placeholder.
        /// </summary>
        public async Task ClearDropdown()
        {
            await ChangesDropDown.ClearAsync();
        }

        #endregion

        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDropDownList<Guid?, InvestigationChangeModel>>(0);
            builder.AddAttribute(1, "ID", "sfDropdownPopUpTest");
            builder.AddAttribute(2, "Placeholder", DiscoverAndAnalyseResources.AssignChange);
            builder.AddAttribute(3, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Always);
            builder.AddAttribute(4, "DataSource", (IEnumerable<InvestigationChangeModel>)ViewModel.Changes);
            // Selection is possible only when IsEdit is true; the change rows receive the same
            // flag.
            builder.AddAttribute(5, "Enabled", IsEdit);
            // Value, ValueChanged and ValueExpression together form the same two-way binding that
            // @bind-Value would generate.
            builder.AddAttribute(6, "Value", ViewModel.ChangeSelectionModel.InvestigationChangeId);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<Guid?>(this,
                value => ViewModel.ChangeSelectionModel.InvestigationChangeId = value));
            builder.AddAttribute(8, "ValueExpression",
                (Expression<Func<Guid?>>)(() => ViewModel.ChangeSelectionModel.InvestigationChangeId));
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<DropDownListTemplates<InvestigationChangeModel>>(10);
                childBuilder.AddAttribute(11, "ItemTemplate", (RenderFragment<InvestigationChangeModel>)(change => itemBuilder =>
                {
                    itemBuilder.OpenElement(12, "div");
                    itemBuilder.OpenElement(13, "div");
                    itemBuilder.AddAttribute(14, "class", "dropdown-list-row");
                    itemBuilder.OpenElement(15, "span");
                    // Items whose Assigned flag was set by the view model get the Assigned
                    // resource string as their class; the others get an empty class.
                    itemBuilder.AddAttribute(16, "class", change.Assigned ? DiscoverAndAnalyseResources.Assigned : "");
                    itemBuilder.AddContent(17, change.Change);
                    itemBuilder.CloseElement();
                    itemBuilder.CloseElement();
                    itemBuilder.CloseElement();
                }));
                childBuilder.CloseComponent();

                // Maps the display text to the Change property and the value to
                // InvestigationChangeId, and groups items under their CategoryDescription.
                childBuilder.OpenComponent<DropDownListFieldSettings>(18);
                childBuilder.AddAttribute(19, "Text", "Change");
                childBuilder.AddAttribute(20, "Value", "InvestigationChangeId");
                childBuilder.AddAttribute(21, "GroupBy", "CategoryDescription");
                childBuilder.CloseComponent();

                childBuilder.OpenComponent<DropDownListEvents<Guid?, InvestigationChangeModel>>(22);
                // OnValueSelect passes the picked model itself, not only its id, because AddChange
                // needs its ChangeId, Change, Description and Category.
                childBuilder.AddAttribute(23, "OnValueSelect", EventCallback.Factory.Create<SelectEventArgs<InvestigationChangeModel>>(this,
                    async args => await ViewModel.AddChange(args.ItemData)));
                childBuilder.AddAttribute(24, "Closed", EventCallback.Factory.Create<ClosedEventArgs>(this, ClearDropdown));
                childBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(25,
                component => ChangesDropDown = (SfDropDownList<Guid?, InvestigationChangeModel>)component);
            builder.CloseComponent();
        }

        #endregion
    }
}
