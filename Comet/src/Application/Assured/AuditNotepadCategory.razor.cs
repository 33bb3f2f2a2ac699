/*
 * Renders one category of the notepad as an AuditNotepadItem for each root map, passing the same
 * review flag to every item. The list and flag go into an injected view model once at
 * initialisation, and each render reads them back from it, so parameter values supplied later are
 * not passed to the view model.
 */
using Comet.Model.NotepadRootMap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using Comet.Shared;

namespace Comet.Application.Assured
{
    [Layout(typeof(MainLayout))]
    public class AuditNotepadCategory : ComponentBase
    {
        [Parameter] public List<NotepadRootMapModel> RootMaps { get; set; }
        [Parameter] public bool IsReview { get; set; }

        [Inject] private AuditNotepadCategoryViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            ViewModel.Init(RootMaps, IsReview);

            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // An empty list renders only the wrapping div.
            foreach (NotepadRootMapModel rootMap in ViewModel.Rootmaps)
            {
                builder.OpenComponent<AuditNotepadItem>(1);
                builder.AddComponentParameter(2, "RootMap", rootMap);
                builder.AddComponentParameter(3, "IsReview", ViewModel.IsReview);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }
}
