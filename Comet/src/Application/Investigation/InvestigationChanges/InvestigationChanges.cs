/*
 * Renders the investigation changes panel from the injected view model. It shows a filterable
 * dropdown of the view model's InvestigationChanges and an assign button. When the view model
 * reports assigned changes, it also shows one card per change in
 * CurrentEvent.InvestigationChanges, each with edit and remove actions. The markup only reads
 * view-model state and passes selection, assign, edit and remove actions back to view-model
 * methods. IsReadOnly gates the dropdown, the guidance text and the card buttons. The dropdown
 * instance is captured into ChangesDropdown so the other half of this partial class can clear it.
 */
using Comet.Model.Interface;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.InvestigationChanges;

[Layout(typeof(Comet.Shared.MainLayout))]
public partial class InvestigationChanges : ComponentBase
{
    /// <summary>
    /// Each call carries a fixed sequence number tied to its place in the markup, and the renderer
    /// matches old and new trees by these numbers, so they must stay stable between renders. Inside
    /// the loop every item reuses the same numbers, which is how each iteration is matched as a
    /// repeated sibling.
    /// </summary>
    protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // This outer div wraps the whole panel, including the spinner, and is closed by the last
        // CloseElement of the method.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "investigation-changes");
        __builder.AddAttribute(2, "b-fd2tdwrfb9");
        __builder.OpenElement(3, "h1");
        __builder.AddAttribute(4, "b-fd2tdwrfb9");
        __builder.AddContent(5, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Changes);
        __builder.CloseElement();
        __builder.AddMarkupContent(6, "\r\n\r\n    ");
        __builder.OpenElement(7, "p");
        __builder.AddAttribute(8, "b-fd2tdwrfb9");
        // The dropdown's value type is Guid?, so it can hold no selection, and its items are
        // InvestigationChangeModel.
        __builder.OpenComponent<global::Syncfusion.Blazor.DropDowns.SfDropDownList<global::System.Nullable<global::System.Guid>, global::Comet.Model.InvestigationChange.InvestigationChangeModel>>(9);
        // Selection is one-way: each new nullable id goes to ViewModel.HandleChangeSelection,
        // while the dropdown keeps its own displayed value. That is why clearing it from outside
        // needs the captured ChangesDropdown reference.
        __builder.AddComponentParameter(10, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::System.Nullable<global::System.Guid>>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Nullable<global::System.Guid>>(this, 
            async (global::System.Guid? args) => await ViewModel.HandleChangeSelection(args))));
        // The placeholder reuses the AssignChange text that also labels the button below.
        __builder.AddComponentParameter(11, "Placeholder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(
            global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.AssignChange));
        // FloatLabelType.Always keeps the placeholder shown as a label above the input even when
        // nothing is selected.
        __builder.AddComponentParameter(12, "FloatLabelType", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Syncfusion.Blazor.Inputs.FloatLabelType>(
            global::Syncfusion.Blazor.Inputs.FloatLabelType.Always));
        // Typed text filters the options by the Text field, which the field settings below set to
        // Description.
        __builder.AddComponentParameter(13, "AllowFiltering", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
            true));
        // DataSource is read again on each render, so a re-render after the view model replaces
        // its list shows the new options.
        __builder.AddComponentParameter(14, "DataSource", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Collections.Generic.IEnumerable<global::Comet.Model.InvestigationChange.InvestigationChangeModel>>(
            ViewModel.InvestigationChanges));
        // Enabled is the inverse of IsReadOnly, so a read-only view still lists the changes but
        // blocks any selection.
        __builder.AddComponentParameter(15, "Enabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
            !ViewModel.IsReadOnly));
        __builder.AddAttribute(16, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenComponent<global::Syncfusion.Blazor.DropDowns.DropDownListTemplates<global::Comet.Model.InvestigationChange.InvestigationChangeModel>>(17);
            // The item template runs once per option, with change bound to that item, and shows
            // labelled Category, Change and Description rows.
            __builder2.AddAttribute(18, "ItemTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment<Comet.Model.InvestigationChange.InvestigationChangeModel>)((change) => (__builder3) => {
                __builder3.OpenElement(19, "div");
                __builder3.AddAttribute(20, "class", "py-2");
                __builder3.AddAttribute(21, "b-fd2tdwrfb9");
                __builder3.OpenElement(22, "div");
                __builder3.AddAttribute(23, "b-fd2tdwrfb9");
                __builder3.OpenElement(24, "span");
                __builder3.AddAttribute(25, "class", "font-weight-bold mr-1");
                __builder3.AddAttribute(26, "b-fd2tdwrfb9");
                __builder3.AddContent(27, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Category);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(28, "\r\n                            ");
                __builder3.AddContent(29, change.Category);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(30, "\r\n                        ");
                __builder3.OpenElement(31, "div");
                __builder3.AddAttribute(32, "b-fd2tdwrfb9");
                __builder3.OpenElement(33, "span");
                __builder3.AddAttribute(34, "class", "font-weight-bold mr-1");
                __builder3.AddAttribute(35, "b-fd2tdwrfb9");
                __builder3.AddContent(36, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Change);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(37, "\r\n                            ");
                __builder3.AddContent(38, change.Change);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(39, "\r\n                        ");
                __builder3.OpenElement(40, "div");
                __builder3.AddAttribute(41, "b-fd2tdwrfb9");
                __builder3.OpenElement(42, "span");
                __builder3.AddAttribute(43, "class", "font-weight-bold mr-1");
                __builder3.AddAttribute(44, "b-fd2tdwrfb9");
                __builder3.AddContent(45, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Description);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(46, "\r\n                            ");
                __builder3.AddContent(47, change.Description);
                __builder3.CloseElement();
                // Options with HasAssignments get an Assigned badge. Nothing here filters or
                // disables them, so they stay selectable.
                if (change.HasAssignments)
                {
                    __builder3.OpenElement(48, "div");
                    __builder3.AddAttribute(49, "b-fd2tdwrfb9");
                    __builder3.OpenElement(50, "span");
                    __builder3.AddAttribute(51, "class", "badge ass");
                    __builder3.AddAttribute(52, "b-fd2tdwrfb9");
                    __builder3.AddContent(53, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Assigned);
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(54, "\r\n            ");
            // Description is shown in the input after a pick and is the filter text, while
            // InvestigationChangeId is the value passed out. For example, picking an item with
            // description D and id X shows D and calls HandleChangeSelection(X).
            __builder2.OpenComponent<global::Syncfusion.Blazor.DropDowns.DropDownListFieldSettings>(55);
            __builder2.AddComponentParameter(56, "Text", "Description");
            __builder2.AddComponentParameter(57, "Value", "InvestigationChangeId");
            __builder2.CloseComponent();
        }
        ));
        // The reference is captured as part of rendering, so ChangesDropdown stays null until the
        // first render has run.
        __builder.AddComponentReferenceCapture(58, (__value) => {
            ChangesDropdown = (global::Syncfusion.Blazor.DropDowns.SfDropDownList<global::System.Nullable<global::System.Guid>, global::Comet.Model.InvestigationChange.InvestigationChangeModel>)__value;
        }
        );
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(59, "\r\n\r\n    ");
        __builder.OpenComponent<global::Syncfusion.Blazor.Buttons.SfButton>(60);
        // The button's enabled state comes only from DisableAssignChange and not from IsReadOnly.
        // A click runs AssignSelectedChangeAsync, which acts on whatever the view model recorded
        // from the dropdown's last ValueChanged.
        __builder.AddComponentParameter(61, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
            ViewModel.AssignSelectedChangeAsync)));
        __builder.AddComponentParameter(62, "IsPrimary", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
            true));
        __builder.AddComponentParameter(63, "Content", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(
            global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.AssignChange));
        __builder.AddComponentParameter(64, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
            ViewModel.DisableAssignChange));
        __builder.CloseComponent();
        // The guidance text appears only while the panel is editable.
        if (!ViewModel.IsReadOnly)
        {
            __builder.OpenElement(65, "span");
            __builder.AddAttribute(66, "class", "add-barrier-guidance");
            __builder.AddAttribute(67, "b-fd2tdwrfb9");
            __builder.AddContent(68, ViewModel.AddChangeGuidanceString);
            __builder.CloseElement();
        }
        // The cards list the current event's InvestigationChanges rather than the dropdown's
        // source, and HasAssignedChanges decides whether the loop runs at all.
        if (ViewModel.HasAssignedChanges)
        {
            // A foreach variable is fresh for each iteration, so every button lambda below
            // captures its own card's change. Clicking Remove on the second card passes the second
            // change.
            foreach (var change in ViewModel.CurrentEvent.InvestigationChanges)
            {
                __builder.OpenElement(69, "div");
                __builder.AddAttribute(70, "class", "change-list-item");
                __builder.AddAttribute(71, "b-fd2tdwrfb9");
                __builder.OpenElement(72, "p");
                __builder.AddAttribute(73, "b-fd2tdwrfb9");
                __builder.OpenElement(74, "span");
                __builder.AddAttribute(75, "class", "font-weight-bold mr-1");
                __builder.AddAttribute(76, "b-fd2tdwrfb9");
                __builder.AddContent(77, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Category);
                __builder.CloseElement();
                __builder.AddMarkupContent(78, "\r\n                    ");
                __builder.AddContent(79, change.Category);
                __builder.CloseElement();
                __builder.AddMarkupContent(80, "\r\n\r\n                ");
                __builder.OpenElement(81, "p");
                __builder.AddAttribute(82, "b-fd2tdwrfb9");
                __builder.OpenElement(83, "span");
                __builder.AddAttribute(84, "class", "font-weight-bold mr-1");
                __builder.AddAttribute(85, "b-fd2tdwrfb9");
                __builder.AddContent(86, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Change);
                __builder.CloseElement();
                __builder.AddMarkupContent(87, "\r\n                    ");
                __builder.AddContent(88, change.Change);
                __builder.CloseElement();
                __builder.AddMarkupContent(89, "\r\n\r\n                ");
                __builder.OpenElement(90, "p");
                __builder.AddAttribute(91, "b-fd2tdwrfb9");
                __builder.OpenElement(92, "span");
                __builder.AddAttribute(93, "class", "font-weight-bold mr-1");
                __builder.AddAttribute(94, "b-fd2tdwrfb9");
                __builder.AddContent(95, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Description);
                __builder.CloseElement();
                __builder.AddMarkupContent(96, "\r\n                    ");
                __builder.AddContent(97, change.Description);
                __builder.CloseElement();
                __builder.AddMarkupContent(98, "\r\n\r\n                ");
                __builder.OpenElement(99, "p");
                __builder.AddAttribute(100, "class", "change-supporting-text");
                __builder.AddAttribute(101, "b-fd2tdwrfb9");
                // The line reads as the CreatedBy label, one space, then the creator value.
                __builder.AddContent(102, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.CreatedBy);
                __builder.AddContent(103, " ");
                __builder.AddContent(104, change.CreatedBy);
                __builder.CloseElement();
                // The edit and remove buttons are rendered only when the view is not read-only.
                if (!ViewModel.IsReadOnly)
                {
                    __builder.OpenElement(105, "p");
                    __builder.AddAttribute(106, "b-fd2tdwrfb9");
                    __builder.OpenComponent<global::Syncfusion.Blazor.Buttons.SfButton>(107);
                    // Edit passes this card's change to ViewModel.ShowDescription.
                    __builder.AddComponentParameter(108, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                        async () => await ViewModel.ShowDescription(change)));
                    __builder.AddComponentParameter(109, "CssClass", "e-link change-action-btn");
                    __builder.AddComponentParameter(110, "IconCss", "far fa-pencil");
                    __builder.AddComponentParameter(111, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
                        ViewModel.IsReadOnly));
                    __builder.AddAttribute(112, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
                        __builder2.AddContent(113, global::Comet.Resources.Common.Common.Edit);
                    }
                    ));
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(114, "\r\n                        ");
                    __builder.OpenComponent<global::Syncfusion.Blazor.Buttons.SfButton>(115);
                    // Remove passes this card's change to ViewModel.RemoveChangeAssignmentAsync.
                    __builder.AddComponentParameter(116, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                        async () => await ViewModel.RemoveChangeAssignmentAsync(change)));
                    __builder.AddComponentParameter(117, "CssClass", "e-link change-action-btn");
                    __builder.AddComponentParameter(118, "IconCss", "far fa-trash");
                    __builder.AddComponentParameter(119, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
                        ViewModel.IsReadOnly));
                    __builder.AddAttribute(120, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
                        __builder2.AddContent(121, global::Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.Remove);
                    }
                    ));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
        }
        // The spinner sits outside every condition and is rendered on each pass.
        __builder.OpenComponent<global::Comet.Application.Investigation.Spinner.InvestigationSpinner>(122);
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
