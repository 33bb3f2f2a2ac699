/*
 * Renders a modal dialog for editing an event's description and border colour. The dialog is built
 * directly with RenderTreeBuilder, and all its state and actions come from an injected
 * EventDataEditorViewModel. OnInitialized hooks the view model's PropertyChanged to a re-render,
 * then initialises the view model with the dialog reference and the two mode parameters.
 * BuildRenderTree places BuildDialogContent inside a Syncfusion dialog. BuildDialogContent lays
 * out the edit form (BuildEventForm), the toggleable side panels and a column of action buttons.
 * Every button forwards its click to a view model method, so the view model decides what each
 * action does and when the dialog closes.
 */
using System.Linq.Expressions;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using CometFactorsResources = Comet.Resources.InvestigateModule.Investigation.CometFactors.CometFactors;
using CommonResources = Comet.Resources.Common.Common;

namespace Comet.Application.Investigation.EventDataEditor;

[Layout(typeof(MainLayout))]
public class EventDataEditorModal : ComponentBase, IDisposable
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }
    [Parameter]
    public bool IsReadOnly { get; set; }

    [Parameter]
    public bool IsOnSidGrid { get; set; }

    [Inject]
    private EventDataEditorViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync puts StateHasChanged back on the renderer's dispatcher, so a view model
        // property change raised from another thread or after an await still re-renders this
        // dialog safely.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

        // Init runs after the handler is attached, so property changes raised during
        // initialisation already trigger a render. Parameters are set before OnInitialized, so
        // Init receives the values the caller passed.
        ViewModel.Init(ModalDialogReference, IsReadOnly, IsOnSidGrid);

    }

    /// <summary>
    /// Every sequence number is a fixed literal tied to its source position, which lets Blazor's
    /// diffing match frames between renders. Gaps in the numbering are allowed, but each number
    /// must stay unique and in increasing source order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfDialog>(0);
        builder.AddAttribute(1, "IsModal", true);
        // Visible is always true, so the dialog stays shown for as long as this component is in
        // the tree.
        builder.AddAttribute(2, "Visible", true);
        builder.AddAttribute(3, "Width", "800px");
        builder.AddAttribute(4, "AllowPrerender", false);
        // With the close icon and Escape turned off, the Close button (CloseModal) is the only way
        // to close the dialog from its own UI.
        builder.AddAttribute(5, "ShowCloseIcon", false);
        builder.AddAttribute(6, "CloseOnEscape", false);
        builder.AddAttribute(7, "AllowDragging", true);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<DialogTemplates>(9);
            dialogBuilder.AddAttribute(10, "Header", (RenderFragment)(headerBuilder =>
                headerBuilder.AddContent(11, CometFactorsResources.EditSupportingData)));
            // The method group is used as a fragment, so BuildDialogContent reads view model state
            // again each time the dialog content renders.
            dialogBuilder.AddAttribute(12, "Content", (RenderFragment)BuildDialogContent);
            dialogBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "col-md-9");
        builder.OpenComponent<EditForm>(17);
        builder.AddAttribute(18, "EditContext", ViewModel.EventEditContext);
        // The EditContext argument is ignored; the form body is always BuildEventForm, bound to
        // the view model's EventEditContext.
        builder.AddAttribute(19, "ChildContent", (RenderFragment<EditContext>)(context => BuildEventForm));
        builder.CloseComponent();

        // Each panel is rendered only while its visibility flag is set. Hiding a panel removes its
        // component from the tree, and showing it again creates a fresh instance.
        if (ViewModel.EventAttachmentsVisible)
        {
            builder.OpenComponent<InvestigationDocuments.InvestigationDocuments>(67);
            builder.AddAttribute(68, "InvestigationId", ViewModel.InvestigationId);
            builder.AddAttribute(69, "Event", ViewModel.EventData);
            builder.AddAttribute(70, "IsReadOnly", ViewModel.IsReadOnly);
            builder.CloseComponent();
        }
        if (ViewModel.EventTasksVisible)
        {
            builder.OpenComponent<InvestigationTasks.InvestigationTasks>(71);
            builder.AddAttribute(72, "InvestigationId", ViewModel.InvestigationId);
            builder.AddAttribute(73, "Event", ViewModel.EventData);
            builder.AddAttribute(74, "IsReadOnly", ViewModel.IsReadOnly);
            builder.CloseComponent();
        }
        if (ViewModel.EventBarriersVisible)
        {
            // Unlike the attachments, tasks and changes panels, the barriers panel receives no
            // InvestigationId.
            builder.OpenComponent<InvestigationBarriers.InvestigationBarriers>(75);
            builder.AddAttribute(76, "Event", ViewModel.EventData);
            builder.AddAttribute(77, "IsReadOnly", ViewModel.IsReadOnly);
            builder.CloseComponent();
        }
        if (ViewModel.EventChangesVisible)
        {
            builder.OpenComponent<InvestigationChanges.InvestigationChanges>(78);
            builder.AddAttribute(79, "Event", ViewModel.EventData);
            builder.AddAttribute(80, "InvestigationId", ViewModel.InvestigationId);
            builder.AddAttribute(81, "IsReadOnly", ViewModel.IsReadOnly);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "col-md-3 d-flex flex-column");
        builder.OpenElement(85, "h6");
        builder.AddContent(86, CometFactorsResources.Actions);
        builder.CloseElement();

        builder.OpenComponent<SfButton>(88);
        builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ToggleEventAttachments));
        // The active panel's button is drawn filled and an inactive one outlined. For example,
        // EventAttachmentsVisible true gives CssClass "" and false gives "e-outline"; the other
        // toggle buttons also add "mt-2" for spacing.
        builder.AddAttribute(90, "CssClass", ViewModel.EventAttachmentsVisible ? "" : "e-outline");
        builder.AddAttribute(91, "IconCss", "far fa-paperclip");
        builder.AddAttribute(92, "IsPrimary", true);
        builder.AddAttribute(93, "Content", CometFactorsResources.Attachments);
        builder.CloseComponent();

        builder.OpenComponent<SfButton>(95);
        builder.AddAttribute(96, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ToggleTasks));
        builder.AddAttribute(97, "CssClass", ViewModel.EventTasksVisible ? "mt-2" : "e-outline mt-2");
        builder.AddAttribute(98, "IconCss", "far fa-thumbtack");
        builder.AddAttribute(99, "IsPrimary", true);
        builder.AddAttribute(100, "Content", CometFactorsResources.Tasks);
        builder.CloseComponent();

        builder.OpenComponent<SfButton>(102);
        builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ToggleEventBarriers));
        builder.AddAttribute(104, "CssClass", ViewModel.EventBarriersVisible ? "mt-2" : "e-outline mt-2");
        builder.AddAttribute(105, "IsPrimary", true);
        // This label comes from the view model rather than from a resource string, so it can vary
        // with the event or investigation.
        builder.AddAttribute(106, "Content", ViewModel.BarrierButtonLabel);
        builder.CloseComponent();

        builder.OpenComponent<SfButton>(108);
        builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ToggleEventChanges));
        builder.AddAttribute(110, "CssClass", ViewModel.EventChangesVisible ? "mt-2" : "e-outline mt-2");
        builder.AddAttribute(111, "IsPrimary", true);
        builder.AddAttribute(112, "Content", CometFactorsResources.Changes);
        builder.CloseComponent();

        // The comet factor button is left out entirely for evidence events. For other events it is
        // shown but disabled when IsNotOnSidGridOrReadOnly is true.
        if (!ViewModel.EventData.IsEvidence)
        {
            builder.OpenComponent<SfButton>(113);
            builder.AddAttribute(114, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowCometFactorEventModalAsync));
            builder.AddAttribute(115, "CssClass", "mt-2");
            builder.AddAttribute(116, "Content", CometFactorsResources.CometFactor);
            builder.AddAttribute(117, "Disabled", ViewModel.IsNotOnSidGridOrReadOnly);
            builder.CloseComponent();
        }

        // Both branches show "select evidence" and "delete" buttons but wire them differently. Off
        // the SID grid they first open warnings (ShowEvidenceSelectionWarning,
        // ShowDeleteSelectionWarning). On the grid they call EnableSelectEvidenceMode and
        // DeleteAsync directly. The branches use separate sequence numbers (118–128 versus
        // 129–139), so the diff never treats a button from one branch as the same frame as a
        // button from the other.
        if (!ViewModel.IsOnSidGrid)
        {
            builder.OpenComponent<SfButton>(118);
            builder.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowEvidenceSelectionWarning));
            builder.AddAttribute(120, "CssClass", "action-button mt-1");
            builder.AddAttribute(121, "Content", CometFactorsResources.SelectEvidence);
            builder.AddAttribute(122, "Disabled", ViewModel.IsEvidenceSelectionDisabled);
            builder.CloseComponent();

            builder.OpenComponent<SfButton>(123);
            builder.AddAttribute(124, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowDeleteSelectionWarning));
            builder.AddAttribute(125, "CssClass", "mt-2");
            builder.AddAttribute(126, "IconCss", "far fa-trash");
            builder.AddAttribute(127, "Content", CommonResources.Delete);
            builder.AddAttribute(128, "Disabled", ViewModel.IsSidChartOrReadOnly);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<SfButton>(129);
            builder.AddAttribute(130, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EnableSelectEvidenceMode));
            builder.AddAttribute(131, "CssClass", "action-button mt-1");
            builder.AddAttribute(132, "Content", CometFactorsResources.SelectEvidence);
            builder.AddAttribute(133, "Disabled", ViewModel.IsEvidenceSelectionDisabled);
            builder.CloseComponent();

            builder.OpenComponent<SfButton>(134);
            builder.AddAttribute(135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.DeleteAsync));
            builder.AddAttribute(136, "CssClass", "mt-2");
            builder.AddAttribute(137, "IconCss", "far fa-trash");
            builder.AddAttribute(138, "Content", CommonResources.Delete);
            builder.AddAttribute(139, "Disabled", ViewModel.IsSidChartOrReadOnly);
            builder.CloseComponent();
        }

        // Close is always rendered, whatever the read-only and grid flags, because it is the only
        // way to close the dialog.
        builder.OpenComponent<SfButton>(140);
        builder.AddAttribute(141, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CloseModal));
        builder.AddAttribute(142, "CssClass", "mt-2");
        builder.AddAttribute(143, "IsPrimary", true);
        builder.AddAttribute(144, "Content", CommonResources.Close);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildEventForm(RenderTreeBuilder builder)
    {
        // Validates the EditContext's model against its data annotation attributes; the errors
        // appear through the ValidationMessage below.
        builder.OpenComponent<DataAnnotationsValidator>(20);
        builder.CloseComponent();

        builder.OpenElement(22, "label");
        builder.AddContent(23, CometFactorsResources.Description);
        builder.CloseElement();

        builder.OpenElement(25, "label");
        builder.AddAttribute(26, "class", "float-right");
        builder.AddAttribute(27, "style", "color: #999");
        // The remaining-characters count, a space and the localized label are added as separate
        // content frames, which produces text such as "42 characters left".
        builder.AddContent(28, ViewModel.CharsLeft);
        builder.AddContent(29, " ");
        builder.AddContent(30, CometFactorsResources.CharactersLeft);
        builder.CloseElement();

        builder.OpenElement(32, "p");
        builder.OpenComponent<SfTextBox>(33);
        // oninput fires on every keystroke, so OnDescriptionChanged can update CharsLeft while the
        // user types. ValueChanged separately writes the final value back to EventDataDescription.
        builder.AddAttribute(34, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ViewModel.OnDescriptionChanged));
        builder.AddAttribute(35, "CssClass", "description-input");
        builder.AddAttribute(36, "Multiline", true);
        // Extra HTML attributes for the underlying textarea come from the view model as a
        // ready-made dictionary.
        builder.AddAttribute(37, "HtmlAttributes", ViewModel.DescriptionTextBoxAtt);
        builder.AddAttribute(38, "Enabled", !ViewModel.IsReadOnly);
        builder.AddAttribute(39, "Value", ViewModel.EventDataDescription);
        builder.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.EventDataDescription = value));
        builder.AddAttribute(41, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.EventDataDescription));
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(43);
        // The message is keyed to the Description field of EventData, not to EventDataDescription.
        // It therefore shows errors recorded for that field of the model.
        builder.AddAttribute(44, "For", (Expression<Func<string>>)(() => ViewModel.EventData.Description));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(46, "p");
        builder.OpenElement(47, "label");
        builder.AddContent(48, CometFactorsResources.Border);
        builder.CloseElement();
        builder.OpenComponent<SfColorPicker>(50);
        // Palette mode without a mode switcher or apply/cancel buttons means a click on a preset
        // colour is committed at once through ValueChanged. NoColor lets the user clear the border
        // colour.
        builder.AddAttribute(51, "Mode", ColorPickerMode.Palette);
        builder.AddAttribute(52, "ModeSwitcher", false);
        builder.AddAttribute(53, "ShowButtons", false);
        builder.AddAttribute(54, "NoColor", true);
        builder.AddAttribute(55, "PresetColors", ViewModel.CustomColors);
        builder.AddAttribute(56, "Disabled", ViewModel.IsReadOnly);
        builder.AddAttribute(57, "Value", ViewModel.EventDataBorderColor);
        builder.AddAttribute(58, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.EventDataBorderColor = value));
        builder.AddAttribute(59, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.EventDataBorderColor));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<SfButton>(61);
        // Save stays enabled whenever the dialog is editable; validation and persistence happen
        // inside the view model's Save.
        builder.AddAttribute(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Save));
        builder.AddAttribute(63, "Disabled", ViewModel.IsReadOnly);
        builder.AddAttribute(64, "IsPrimary", true);
        builder.AddAttribute(65, "ChildContent", (RenderFragment)(buttonBuilder =>
            buttonBuilder.AddContent(66, CommonResources.Save)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Disposing the component also disposes the injected view model, which ends any subscriptions
    /// the view model holds.
    /// </summary>
    public void Dispose()
    {
        ViewModel.Dispose();
    }

}
