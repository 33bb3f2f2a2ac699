/*
 * Renders a notepad as one AuditNotepadCategory per group of root maps, with the groups and review
 * flag passed through an injected view model. The view model is set up once in OnInitialized, and
 * its PropertyChanged events trigger re-renders. Each render reads the groups back from the view
 * model rather than from the parameter.
 */
using Comet.Model.NotepadRootMap;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor;
using Syncfusion.Blazor.RichTextEditor;
using Comet.Shared;

namespace Comet.Application.Assured
{
    [Layout(typeof(MainLayout))]
    public class AuditNotepad : ComponentBase
    {
        [Parameter] public List<List<NotepadRootMapModel>> RootMapCategories { get; set; }
        [Parameter] public bool IsReview { get; set; }

        [Inject] private AuditNotepadViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            ViewModel.Init(RootMapCategories, IsReview);

            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // All children share sequence numbers 1 to 3 and have no key, so between renders they
            // are matched by position.
            foreach (List<NotepadRootMapModel> rootMaps in ViewModel.RootmapCategories)
            {
                builder.OpenComponent<AuditNotepadCategory>(1);
                builder.AddComponentParameter(2, "RootMaps", rootMaps);
                builder.AddComponentParameter(3, "IsReview", ViewModel.IsReview);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }
}
