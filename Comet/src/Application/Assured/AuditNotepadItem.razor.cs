/*
 * Renders one notepad entry with a title and details block, then a row of three influence buttons.
 * Once an influence other than None is chosen and a note model exists, it also shows two multiline
 * boxes for evidence and additional questions. Every value shown is read from the injected view
 * model. The view model receives RootMap on each parameter set, and the component re-renders
 * whenever the view model raises PropertyChanged. IsReview makes the entry read-only by disabling
 * the buttons and text boxes.
 */
using System.Linq.Expressions;
using Comet.Common.Enums;
using Comet.Model.AuditFindingNote;
using Comet.Model.NotepadRootMap;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.Assured;

[Layout(typeof(MainLayout))]
public class AuditNotepadItem : ComponentBase, IDisposable
{
    [Parameter] public NotepadRootMapModel RootMap { get; set; }

    [Parameter] public bool IsReview { get; set; }
    [Inject] private AuditNotepadItemViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mt-3");
        builder.OpenElement(2, "h6");
        builder.AddContent(3, ViewModel.Title);
        builder.CloseElement();
        builder.OpenElement(4, "p");
        builder.AddContent(5, ViewModel.Details);
        builder.CloseElement();
        builder.AddMarkupContent(6, "<p class=\"mt-1\">Influenced:</p>");
        // Closes the outer mt-3 div, so the influence row below sits beside the heading block
        // rather than inside it.
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "pif-row");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex");
        builder.AddContent(11, InfluenceButton(InfluenceEnum.Influence.Positive, "positive-selected", "Positively"));
        builder.AddContent(12, InfluenceButton(InfluenceEnum.Influence.None, "none-selected", "No influence"));
        builder.AddContent(13, InfluenceButton(InfluenceEnum.Influence.Negative, "negative-selected", "Negatively"));
        builder.CloseElement();
        builder.CloseElement();

        // Both checks are needed: None hides the notes, and the null check stops the lambdas below
        // from dereferencing a missing NoteModel. For example, Negative with a loaded note shows
        // both boxes, while None shows neither.
        if (ViewModel.SelectedInfluence != InfluenceEnum.Influence.None && ViewModel.NoteModel != null)
        {
            builder.AddMarkupContent(14, "<div></div>");
            builder.AddContent(15, NoteField("Evidence",
                ViewModel.NoteModel.Evidence,
                value => ViewModel.NoteModel.Evidence = value,
                () => ViewModel.NoteModel.Evidence));
            builder.AddContent(16, NoteField("Additional Questions",
                ViewModel.NoteModel.Questions,
                value => ViewModel.NoteModel.Questions = value,
                () => ViewModel.NoteModel.Questions));
        }
    }

    /// <summary>
    /// Builds one toggle button, and only the button whose influence equals SelectedInfluence gets
    /// its highlight class. For example, with Positive selected, the other two buttons get an empty
    /// class. Sequence numbers restart at 0 because the fragment renders in its own region.
    /// </summary>
    private RenderFragment InfluenceButton(InfluenceEnum.Influence influence, string selectedCssClass, string text) => builder =>
    {
        builder.OpenComponent<SfButton>(0);
        builder.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.OnInfluenceSelected(influence)));
        builder.AddComponentParameter(2, "Disabled", IsReview);
        builder.AddComponentParameter(3, "CssClass", ViewModel.SelectedInfluence == influence ? selectedCssClass : "");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    };

    private RenderFragment NoteField(string placeholder, string value, Action<string> valueChanged, Expression<Func<string>> valueExpression) => builder =>
    {
        builder.OpenComponent<SfTextBox>(0);
        builder.AddComponentParameter(1, "Blur", EventCallback.Factory.Create<FocusOutEventArgs>(this, ViewModel.SaveNotePadItem));
        builder.AddComponentParameter(2, "Placeholder", placeholder);
        builder.AddComponentParameter(3, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(4, "Multiline", true);
        builder.AddComponentParameter(5, "Enabled", !IsReview);
        builder.AddComponentParameter(6, "Value", value);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
        builder.AddComponentParameter(8, "ValueExpression", valueExpression);
        builder.CloseComponent();
    };

    protected override void OnInitialized()
    {
        // InvokeAsync moves the re-render onto the renderer's context, because PropertyChanged may
        // be raised off that context or after an await.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        ViewModel.Init();
        base.OnInitialized();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs before the first render and again on every parameter update, so each new RootMap
        // reaches the view model.
        await ViewModel.SetStateAsync(RootMap);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
