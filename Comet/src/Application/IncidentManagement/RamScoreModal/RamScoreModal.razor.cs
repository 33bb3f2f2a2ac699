/*
 * Renders an add or edit dialog for a RAM score as a Blazor component whose render tree is built
 * in code. On initialisation it subscribes to the injected view model's PropertyChanged and then
 * asks the view model to load, using RAMScoreId and the dialog reference. BuildRenderTree wraps a
 * Syncfusion SfDialog around three parts: a header, an EditForm body from BuildForm, and buttons
 * from BuildDialogButtons. Each form field binds one RiskMatrixScore property through Value,
 * ValueChanged and ValueExpression, and gets a matching validation message.
 */
using System.Linq.Expressions;
using Comet.Application.IncidentManagement.RamScoreModal;
using Comet.Common.Constants;
using Comet.Shared;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.RamScoreModal;

[Layout(typeof(MainLayout))]
public class RamScoreModal : ComponentBase, IDisposable
{
	[Parameter] public ModalDialogReference ModalDialogReference { get; set; }
	[Parameter] public Guid RAMScoreId { get; set; }
	[Inject] private RamScoreModalViewModel ViewModel { get; set; }

	protected override async Task OnInitializedAsync()
	{
		// The handler is attached before InitAsync so that changes raised during loading also
		// re-render. InvokeAsync moves StateHasChanged onto the renderer's context, because the
		// event may fire from elsewhere.
		ViewModel.PropertyChanged += async (sender, e) =>
			await InvokeAsync(StateHasChanged);
		await ViewModel.InitAsync(RAMScoreId, ModalDialogReference);
	}

	/// <summary>
	/// The null-conditional covers disposal when ViewModel was never assigned.
	/// </summary>
	public void Dispose() 
        => ViewModel?.Dispose();

	/// <summary>
	/// Sequence numbers are constant literals because the renderer diffs frames by them. Each
	/// nested RenderFragment has its own builder, so it keeps its own unique numbers.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<SfDialog>(0);
		builder.AddComponentParameter(1, "Width", "800");
		builder.AddComponentParameter(2, "IsModal", true);
		builder.AddComponentParameter(3, "MinHeight", "300px");
		builder.AddComponentParameter(4, "AllowPrerender", false);
		builder.AddComponentParameter(5, "ShowCloseIcon", false);
		builder.AddComponentParameter(6, "CloseOnEscape", false);
		builder.AddComponentParameter(7, "AllowDragging", true);
		builder.AddAttribute(8, "ChildContent", (RenderFragment)(dialog =>
		{
			dialog.OpenComponent<DialogTemplates>(9);
			dialog.AddAttribute(10, "Header", (RenderFragment)(header =>
			{
				// This yields "Edit RAM Score" or "Add RAM Score".
				header.AddContent(11, ViewModel.IsEdit ? "Edit" : "Add");
				header.AddContent(12, " RAM Score");
			}));
			dialog.AddAttribute(13, "Content", (RenderFragment)(content =>
			{
				content.OpenComponent<EditForm>(14);
				content.AddComponentParameter(15, "EditContext", ViewModel.EditContext);
				// The lambda ignores the supplied EditContext and returns BuildForm as the
				// fragment. The form reads ViewModel directly, while validation runs against
				// ViewModel.EditContext.
				content.AddAttribute(16, "ChildContent", (RenderFragment<EditContext>)(context => BuildForm));
				content.CloseComponent();
			}));
			dialog.CloseComponent();
			dialog.OpenComponent<DialogButtons>(17);
			dialog.AddAttribute(18, "ChildContent", (RenderFragment)BuildDialogButtons);
			dialog.CloseComponent();
		}));
		builder.CloseComponent();
	}

	/// <summary>
	/// Each field block uses its own numeric range (0–10, 20–42, 50–62, 70–80, 90). The gaps leave
	/// room for AddValidationMessage, which also consumes sequence+1.
	/// </summary>
	private void BuildForm(RenderTreeBuilder form)
	{
		// This validates the EditContext's model against its data-annotation attributes, which
		// feeds the ValidationMessage components below.
		form.OpenComponent<DataAnnotationsValidator>(0);
		form.CloseComponent();

		form.OpenElement(1, "div");
		form.AddAttribute(2, "class", "row mt-1");
		form.OpenElement(3, "div");
		form.AddAttribute(4, "class", "col-md-10");
		form.AddMarkupContent(5, "<div class=\"label-container\"><label>Name*</label></div>");
		form.OpenComponent<SfTextBox>(6);
		form.AddComponentParameter(7, "Value", ViewModel.RiskMatrixScore.Name);
		form.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.RiskMatrixScore.Name = value));
		// ValueExpression tells the EditContext which field this input edits, so its validation
		// state lines up with the message added for the same expression.
		form.AddComponentParameter(9, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.RiskMatrixScore.Name));
		form.CloseComponent();
		AddValidationMessage(form, 10, () => ViewModel.RiskMatrixScore.Name);
		form.CloseElement();
		form.CloseElement();

		form.OpenElement(20, "div");
		form.AddAttribute(21, "class", "row mt-1");
		form.OpenElement(22, "div");
		form.AddAttribute(23, "class", "col-md-7");
		form.AddMarkupContent(24, "<div class=\"label-container\"><label>Minimum Required Action*</label></div>");
		form.OpenComponent<SfDropDownList<string, MinimumRequiredActionConstant.MinimumRequiredAction>>(25);
		form.AddComponentParameter(26, "CssClass", "e-minimum-required-action-dropdown");
		// Together with the field settings below (Key as value, Value as text), the selected
		// item's Key is what gets stored in MinimumRequiredAction.
		form.AddComponentParameter(27, "DataSource", (IEnumerable<MinimumRequiredActionConstant.MinimumRequiredAction>)MinimumRequiredActionConstant.GetValuesAndDescriptionsToList);
		form.AddComponentParameter(28, "Value", ViewModel.RiskMatrixScore.MinimumRequiredAction);
		form.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.RiskMatrixScore.MinimumRequiredAction = value));
		form.AddComponentParameter(30, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.RiskMatrixScore.MinimumRequiredAction));
		form.AddAttribute(31, "ChildContent", (RenderFragment)(dropDown =>
		{
			dropDown.OpenComponent<DropDownListTemplates<MinimumRequiredActionConstant.MinimumRequiredAction>>(32);
			dropDown.AddAttribute(33, "ItemTemplate", (RenderFragment<MinimumRequiredActionConstant.MinimumRequiredAction>)(item => itemBuilder =>
			{
				itemBuilder.OpenElement(34, "span");
				itemBuilder.AddContent(35, item.Value);
				// Only the label changes here. For example, the CreateCometFull item shows its
				// Value followed by " (Full COMET Licence required)" when HasInvestigate is false;
				// the item stays selectable in this template.
				if (item.Key == "CreateCometFull" && !ViewModel.HasInvestigate)
				{
					itemBuilder.AddContent(36, " (Full COMET Licence required)");
				}
				itemBuilder.CloseElement();
			}));
			dropDown.CloseComponent();
			dropDown.OpenComponent<DropDownListEvents<string, MinimumRequiredActionConstant.MinimumRequiredAction>>(37);
			// Opening the popup calls the view model's handler with the popup event arguments.
			dropDown.AddComponentParameter(38, "Opened", EventCallback.Factory.Create<PopupEventArgs>(this, ViewModel.MinimumRequiredActionDropdownOpened));
			dropDown.CloseComponent();
			dropDown.OpenComponent<DropDownListFieldSettings>(39);
			dropDown.AddComponentParameter(40, "Value", "Key");
			dropDown.AddComponentParameter(41, "Text", "Value");
			dropDown.CloseComponent();
		}));
		form.CloseComponent();
		AddValidationMessage(form, 42, () => ViewModel.RiskMatrixScore.MinimumRequiredAction);
		form.CloseElement();
		form.CloseElement();

		form.OpenElement(50, "div");
		form.AddAttribute(51, "class", "row mt-1");
		form.OpenElement(52, "div");
		form.AddAttribute(53, "class", "col-md-4");
		form.AddMarkupContent(54, "<div class=\"label-container\"><label>Colour*</label></div>");
		form.OpenComponent<SfColorPicker>(55);
		// Palette mode with NoColor enabled offers a no-colour choice. The chosen colour is
		// written back as a string.
		form.AddComponentParameter(56, "Mode", ColorPickerMode.Palette);
		form.AddComponentParameter(57, "NoColor", true);
		form.AddComponentParameter(58, "ShowButtons", false);
		form.AddComponentParameter(59, "Value", ViewModel.RiskMatrixScore.Colour);
		form.AddComponentParameter(60, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.RiskMatrixScore.Colour = value));
		form.AddComponentParameter(61, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.RiskMatrixScore.Colour));
		form.CloseComponent();
		AddValidationMessage(form, 62, () => ViewModel.RiskMatrixScore.Colour);
		form.CloseElement();
		form.CloseElement();

		form.OpenElement(70, "div");
		form.AddAttribute(71, "class", "row mt-1");
		form.OpenElement(72, "div");
		form.AddAttribute(73, "class", "col-md-10");
		form.AddMarkupContent(74, "<div class=\"label-container\"><label>Guidance</label></div>");
		form.OpenComponent<SfTextBox>(75);
		form.AddComponentParameter(76, "Multiline", true);
		form.AddComponentParameter(77, "Value", ViewModel.RiskMatrixScore.GuidanceText);
		form.AddComponentParameter(78, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.RiskMatrixScore.GuidanceText = value));
		form.AddComponentParameter(79, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.RiskMatrixScore.GuidanceText));
		form.CloseComponent();
		AddValidationMessage(form, 80, () => ViewModel.RiskMatrixScore.GuidanceText);
		form.CloseElement();
		form.CloseElement();

		// This adds two empty rows after the fields.
		form.AddMarkupContent(90, "<div class=\"row mt-1\"></div>\r\n<div class=\"row mt-1\"></div>");
	}

	private void BuildDialogButtons(RenderTreeBuilder buttons)
	{
		buttons.OpenComponent<DialogButton>(0);
		buttons.AddComponentParameter(1, "IsPrimary", true);
		buttons.AddComponentParameter(2, "Content", "Save");
		// Creating the callback with this as receiver makes the component re-render after Save
		// finishes.
		buttons.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Save));
		buttons.CloseComponent();
		buttons.OpenComponent<DialogButton>(4);
		buttons.AddComponentParameter(5, "Content", "Cancel");
		// Cancel closes the dialog reference directly, so the view model's Save is not invoked.
		buttons.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
		buttons.CloseComponent();
	}

	/// <summary>
	/// Two consecutive sequence numbers are used, sequence and sequence+1, so a caller must keep
	/// sequence+1 free. For example, a call with 42 also uses 43.
	/// </summary>
	private static void AddValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field)
	{
		builder.OpenComponent<ValidationMessage<string>>(sequence);
		builder.AddComponentParameter(sequence + 1, "For", field);
		builder.CloseComponent();
	}
}
