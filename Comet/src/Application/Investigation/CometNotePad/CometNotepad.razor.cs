/*
 * Code-behind that passes the Notes parameter to an injected view model and re-renders whenever
 * the view model raises PropertyChanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.AuditFindingNote;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.CometNotePad
{
    public partial class CometNotepad
    {
        #region Parameters

        [Parameter]
        public List<AuditFindingNoteModel> Notes { get; set; }

        #endregion

        #region Dependency Injection

        [Inject] private CometNotepadViewModel ViewModel { get; set; }

        #endregion

        #region Life Cycle Events

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync();
        }

        protected override void OnParametersSet()
        {
            // Blazor runs this after the OnInitializedAsync task finishes and again on each parent
            // render, so root maps are already loaded when the flag is recomputed.
            ViewModel.SetNotes(Notes);
        }

        #endregion
    }
}
