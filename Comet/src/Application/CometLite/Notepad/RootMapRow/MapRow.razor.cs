/*
 * Blazor row for one notepad root map that re-renders on view model property changes and reloads
 * that view model on every parameter update.
 */
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Notepad.RootMapRow;
using Comet.Model.NotepadRootMap;
using Comet.Resources.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Buttons;
using System.Text.Json;

namespace Comet.Application.CometLite.Notepad.RootMapRow
{
    [Layout(typeof(MainLayout))]
    public partial class NotepadRootMapRow
    {
        [Parameter]
        public NotepadRootMapModel RootMap { get; set; }

        [Parameter]
        public Guid EventId { get; set; }

        [Parameter]
        public bool IsEdit { get; set; }

        protected override void OnInitialized()
        {
            // SUBSCRIBE TO PROPERTY STATE CHANGES
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            base.OnInitialized();
        }

        protected override async Task OnParametersSetAsync()
        {
            // Awaited before the base call, so the view model reflects the current RootMap and
            // EventId on every update, not only the first.
            await ViewModel.InitAsync(RootMap, EventId);
            base.OnParametersSet();
        }
    }
}
