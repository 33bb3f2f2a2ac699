/*
 * Renders, in code rather than Razor markup, a modal dialog where the user picks a new parent for
 * a chart node from a filterable drop-down list. The injected view model supplies the candidates
 * and holds the selection. The drop-down writes the chosen id back into the view model, and any
 * PropertyChanged event from the view model re-renders the dialog. OnInitialized has to hand
 * TargetNode and ModalDialogReference to the view model before any candidates can appear. Cancel
 * goes straight to the dialog reference, while Change is passed to the view model and stays
 * disabled until a parent is chosen.
 */
using Comet.Model.Models.SidChart;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Comet.DialogSystem;
using Syncfusion.Blazor.Popups;
using SidGridResources = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;
using CommonResources = Comet.Resources.Common.Common;

namespace Comet.Reliability.ChangeParent
{
    using Syncfusion.Blazor.DropDowns;

    public class ChangeParentModal : ComponentBase, IDisposable
    {
        [Inject]
        private ChangeParentModalViewModel ViewModel { get; set; } = default!;

        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; } = default!;

        [Parameter]
        public SidChartNodeModel TargetNode { get; set; } = default!;

        /// <summary>
        /// The sequence numbers are fixed literals so Blazor's diffing can match frames between
        /// renders. Each must stay constant for its position and unique within its builder, though
        /// gaps such as 15 or 23 are allowed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "IsModal", true);
            builder.AddComponentParameter(2, "Visible", true);
            builder.AddComponentParameter(3, "Width", "450px");
            builder.AddComponentParameter(4, "AllowPrerender", false);
            // The close icon and Escape are both turned off, which leaves the Cancel and Change
            // buttons as the shown ways out of this dialog.
            builder.AddComponentParameter(5, "ShowCloseIcon", false);
            builder.AddComponentParameter(6, "CloseOnEscape", false);
            builder.AddComponentParameter(7, "AllowDragging", true);
            builder.AddAttribute(8, "ChildContent", new RenderFragment(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(9);
                dialogBuilder.AddAttribute(10, "Header", new RenderFragment(headerBuilder =>
                {
                    headerBuilder.AddContent(11, SidGridResources.ChangeParent);
                }));
                dialogBuilder.AddAttribute(12, "Content", new RenderFragment(contentBuilder =>
                {
                    contentBuilder.OpenElement(13, "p");
                    contentBuilder.AddContent(14, SidGridResources.SelectTheNode);
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(16, "div");
                    contentBuilder.AddAttribute(17, "class", "row");
                    contentBuilder.AddAttribute(18, "style", "margin-top: .5em");

                    contentBuilder.OpenElement(19, "div");
                    contentBuilder.AddAttribute(20, "class", "col-md-3");
                    contentBuilder.OpenElement(21, "label");
                    contentBuilder.AddContent(22, SidGridResources.Parent);
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(24, "div");
                    contentBuilder.AddAttribute(25, "class", "col-md-9");
                    contentBuilder.OpenComponent<SfDropDownList<Guid?, CandidateParent>>(26);
                    contentBuilder.AddComponentParameter(27, "Placeholder", SidGridResources.SelectParent);
                    contentBuilder.AddComponentParameter(28, "AllowFiltering", true);
                    contentBuilder.AddComponentParameter(29, "FilterType", Syncfusion.Blazor.DropDowns.FilterType.Contains);
                    contentBuilder.AddComponentParameter(30, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Always);
                    // The list is null until the view model has handled its first investigation.
                    contentBuilder.AddComponentParameter(31, "DataSource", (IEnumerable<CandidateParent>)ViewModel.CandidateParents);
                    contentBuilder.AddComponentParameter(32, "Value", ViewModel.SelectedParent);
                    // The callback's receiver is this component, so Blazor re-renders it after the
                    // value is stored, and the Change button's Disabled flag is then recomputed.
                    contentBuilder.AddComponentParameter(33, "ValueChanged",
                        EventCallback.Factory.Create<Guid?>(this, value =>
                        {
                            ViewModel.SelectedParent = value;
                        }));
                    // ValueExpression names the bound property, so the drop-down can identify the
                    // field it edits.
                    Expression<Func<Guid?>> valueExpression = () => ViewModel.SelectedParent;
                    contentBuilder.AddComponentParameter(34, "ValueExpression", valueExpression);
                    contentBuilder.AddAttribute(35, "ChildContent", new RenderFragment(fieldBuilder =>
                    {
                        // Text and Value name CandidateParent properties by string. If those
                        // properties are renamed, the strings here have to change with them.
                        fieldBuilder.OpenComponent<DropDownListFieldSettings>(36);
                        fieldBuilder.AddComponentParameter(37, "Text", "Description");
                        fieldBuilder.AddComponentParameter(38, "Value", "InvestigationItemId");
                        fieldBuilder.CloseComponent();
                    }));
                    contentBuilder.CloseComponent();
                    contentBuilder.CloseElement();

                    contentBuilder.CloseElement();
                }));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<DialogButtons>(40);
                dialogBuilder.AddAttribute(41, "ChildContent", new RenderFragment(BuildDialogButtons));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The handler is attached before Init so that updates raised during Init also reach the
        /// UI. InvokeAsync moves the re-render onto the renderer's context in case the event fires
        /// on another thread.
        /// </summary>
        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) =>
                await InvokeAsync(StateHasChanged);

            ViewModel.Init(TargetNode, ModalDialogReference);

            base.OnInitialized();
        }

        /// <summary>
        /// Disposing the view model ends its investigation subscription along with this component.
        /// </summary>
        public void Dispose()
        {
            this.ViewModel?.Dispose();
        }

        private void BuildDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(42);
            // Cancel closes through the dialog reference directly and does not touch the view
            // model.
            builder.AddComponentParameter(43, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Cancel));
            builder.AddComponentParameter(44, "IsPrimary", false);
            builder.AddComponentParameter(45, "Content", CommonResources.Cancel);
            builder.CloseComponent();

            builder.OpenComponent<DialogButton>(47);
            // The view model closes the dialog itself once the parent change has finished.
            builder.AddComponentParameter(48, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Change));
            builder.AddComponentParameter(49, "IsPrimary", true);
            builder.AddComponentParameter(50, "Content", SidGridResources.Change);
            // The button is disabled while no parent is chosen, so an empty selection never
            // reaches Change.
            builder.AddComponentParameter(51, "Disabled", !ViewModel.SelectedParent.HasValue);
            builder.CloseComponent();
        }
    }
}
