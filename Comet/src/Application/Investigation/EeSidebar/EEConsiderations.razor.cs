/*
 * Renders a sortable, text-wrapping grid of the extension category questions that the parent
 * passes in, one row per question, built in code with RenderTreeBuilder. BuildRenderTree places
 * the grid, BuildColumns supplies its seven templated columns, and AddColumn and AddBadge emit the
 * repeated column and icon markup. Clicking a row's checkbox sends that row's answer id to the
 * injected view model. Every PropertyChanged from the view model queues a re-render, once
 * OnInitialized has subscribed and called Init.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using Comet.Application.ViewModels;
using Comet.Model.ExtensionCategoryQuestion;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.Investigation.EeSidebar;

[Layout(typeof(Shared.MainLayout))]
public class EEConsiderations : ComponentBase, IDisposable
{
    /// <summary>
    /// Added as a valueless attribute to each element this component emits, so the isolated styles
    /// keyed to that attribute also match elements built in code.
    /// </summary>
    private const string ScopeAttribute = "b-dxc27ohw94";
    private const string ImagePath = "_content/Comet.Application/images/";

    /// <summary>
    /// Rows of the grid; this list reference is handed straight to DataSource on every render.
    /// </summary>
    [Parameter] public List<ExtensionCategoryQuestionModel> Considerations { get; set; }

    [Inject] private EEConsiderationsViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "expert-extensions-h600");
        builder.AddAttribute(2, ScopeAttribute);
        builder.OpenComponent<SfGrid<ExtensionCategoryQuestionModel>>(3);
        builder.AddComponentParameter(4, "DataSource", Considerations);
        builder.AddComponentParameter(5, "AllowTextWrap", true);
        builder.AddComponentParameter(6, "AllowSorting", true);
        // GridColumns must sit inside SfGrid, so it is emitted by a nested fragment whose builder
        // restarts sequence numbers at 0.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<GridColumns>(0);
            grid.AddAttribute(1, "ChildContent", (RenderFragment)BuildColumns);
            grid.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// AddColumn wraps each column in its own region, so the indexes 0 to 6 here only order the
    /// columns, and the numbers inside each template can restart at 0.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder builder)
    {
        AddColumn(builder, 0, "Considered", InvestigationResources.Considered, "45", context => template =>
        {
            // The grid passes each row to the template as object, and the cast recovers the
            // question model.
            var guidance = context as ExtensionCategoryQuestionModel;
            template.OpenComponent<SfCheckBox<bool>>(0);
            // The checkbox only displays Considered. The click is sent to the view model rather
            // than written here, so what the box shows depends on the view model and the next
            // render.
            template.AddComponentParameter(1, "Checked", guidance.Considered);
            template.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                await ViewModel.ToggleAnswerConsidered(guidance.AnswerId.Value);
            }));
            template.CloseComponent();
        });

        // Shows the question text followed by the localized notes label and a colon, with the
        // answer notes in a second div below.
        AddColumn(builder, 1, "Question", InvestigationResources.Guidance, "120", context => template =>
        {
            var question = context as ExtensionCategoryQuestionModel;
            template.OpenElement(0, "div");
            template.AddAttribute(1, "class", "primary-link");
            template.AddAttribute(2, ScopeAttribute);
            template.AddContent(3, question.Question);
            template.AddContent(4, " ");
            template.AddContent(5, InvestigationResources.notes);
            template.AddContent(6, ":");
            template.CloseElement();
            template.OpenElement(7, "div");
            template.AddAttribute(8, ScopeAttribute);
            template.AddContent(9, question.AnswerNotes);
            template.CloseElement();
        });

        // Each flag column leaves its cell empty for a false flag and shows one icon badge for a
        // true flag.
        AddColumn(builder, 2, "IsEvent", InvestigationResources.Event, "30", context => template =>
        {
            if ((context as ExtensionCategoryQuestionModel).IsEvent)
            {
                AddBadge(template, ImagePath + "checkbox.png", InvestigationResources.Event);
            }
        });

        AddColumn(builder, 3, "IsData", InvestigationResources.Data, "30", context => template =>
        {
            if ((context as ExtensionCategoryQuestionModel).IsData)
            {
                AddBadge(template, ImagePath + "checkbox.png", InvestigationResources.Data);
            }
        });

        // Header, icon and caption here come from the view model rather than resources; with
        // BarrierIconName "x" the image path is "_content/Comet.Application/images/x-red.png".
        AddColumn(builder, 4, "IsBarrier", ViewModel.BarrierControlType, "40", context => template =>
        {
            if ((context as ExtensionCategoryQuestionModel).IsBarrier)
            {
                AddBadge(template, ImagePath + ViewModel.BarrierIconName + "-red.png", ViewModel.BarrierControlType);
            }
        });

        AddColumn(builder, 5, "IsChange", InvestigationResources.Change, "30", context => template =>
        {
            if ((context as ExtensionCategoryQuestionModel).IsChange)
            {
                AddBadge(template, ImagePath + "change.png", InvestigationResources.Change);
            }
        });

        AddColumn(builder, 6, "IsHumanFactor", InvestigationResources.HumanFactor, "30", context => template =>
        {
            if ((context as ExtensionCategoryQuestionModel).IsHumanFactor)
            {
                AddBadge(template, ImagePath + "human-factor.png", InvestigationResources.HumanFactor);
            }
        });
    }

    /// <summary>
    /// Adds one right-aligned GridColumn bound to field, with width passed as a string and template
    /// rendering each cell. Because of the region, only sequence counts at this level, so calls
    /// with distinct sequence values stay distinct during diffing.
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, int sequence, string field, string headerText, string width, RenderFragment<object> template)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<GridColumn>(0);
        builder.AddComponentParameter(1, "Field", field);
        builder.AddComponentParameter(2, "HeaderText", headerText);
        builder.AddComponentParameter(3, "TextAlign", TextAlign.Right);
        builder.AddComponentParameter(4, "Width", width);
        builder.AddAttribute(5, "Template", template);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Emits a badges div holding one img whose caption serves as both alt and title text.
    /// </summary>
    private static void AddBadge(RenderTreeBuilder builder, string imageSource, string caption)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "badges");
        builder.AddAttribute(2, ScopeAttribute);
        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "src", imageSource);
        builder.AddAttribute(5, "alt", caption);
        builder.AddAttribute(6, "title", caption);
        builder.AddAttribute(7, ScopeAttribute);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Subscribing before Init lets changes raised during Init trigger a render. InvokeAsync moves
    /// StateHasChanged onto the component's dispatcher, since the event may fire on another
    /// context.
    /// </summary>
    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += (async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        });
        ViewModel.Init();
    }

    public void Dispose()
    {
        ViewModel.Dispose();
    }
}
