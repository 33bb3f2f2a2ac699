/*
 * Backs one modal used both to add and to edit a scoring set, choosing the mode from whether the
 * id passed to InitAsync is Guid.Empty. The constructor starts from the service's latest current
 * set, and InitAsync replaces that with a new model or one fetched by id, copies its name and type
 * into the bound properties and rebuilds the EditContext. Save copies those properties back,
 * validates, calls add or update, and either closes the dialog or shows an error toast.
 */
using Comet.DialogSystem;
using Comet.Model.Models.ScoringSet;
using Comet.Model.ScoringSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System.Linq;
using System.Reactive.Linq;

namespace Comet.Application.Assured.Admin.ScoringSystem
{
    public class ScoringSetModalViewModel : ViewModelBase
    {
        private readonly IScoringSetUiService scoringSetUiService;
        private readonly IToastUiService toastUiService;

        private ModalDialogReference modalDialogReference;
        private Guid scoringSetId;

        public EditContext EditContext { get; set; }
        
        public ScoringSetModel ScoringSet { get; set; }

        public string Name
        { 
            get => name; 
            set => SetValue(ref name, value); 
        }

        private string name;

        public ScoringSetType Type 
        { 
            get => type; 
            set => SetValue(ref type, value); 
        }

        private ScoringSetType type;

        public string Title { get; private set; } = "Scoring Set";

        public ScoringSetModalViewModel(IScoringSetUiService scoringSetUiService, IToastUiService toastUiService)
        {
            this.scoringSetUiService = scoringSetUiService;
            this.toastUiService = toastUiService;

            // Gives ScoringSet and EditContext a value before InitAsync runs; InitAsync replaces
            // both.
            ScoringSet = scoringSetUiService.CurrentScoringSet.Latest().FirstOrDefault() ?? new ScoringSetModel();
            EditContext = new EditContext(ScoringSet);
        }

        public async Task InitAsync(ModalDialogReference modalDialogReference, Guid scoringSetId)
        {
            this.modalDialogReference = modalDialogReference;
            this.scoringSetId = scoringSetId;

            // Guid.Empty selects add mode and any other id selects edit mode; the id is stored so
            // Save takes the same branch.
            if (scoringSetId == Guid.Empty)
            {
                Title = "Add Scoring Set";
                ScoringSet = new ScoringSetModel();
            }
            else
            {
                Title = "Edit Scoring Set";
                var model = await scoringSetUiService.GetScoringSetByIdAsync(scoringSetId);
                // If the fetch returns null, edit mode carries on with a new empty model.
                ScoringSet = model ?? new ScoringSetModel();
            }

            Name = ScoringSet.Name;
            Type = ScoringSet.Type;

            // Rebuilt so validation targets the model chosen above rather than the one from the
            // constructor.
            this.EditContext = new EditContext(ScoringSet);
        }

        public async Task Save()
        {
            // Copied before validation so the rules check the values the user entered.
            ScoringSet.Name = Name;
            ScoringSet.Type = Type;

            if (EditContext.Validate())
            {
                ScoringSetModel response;
                if (scoringSetId == Guid.Empty)
                {
                    response = await scoringSetUiService.AddScoringSetAsync(ScoringSet);
                }
                else
                {
                    response = await scoringSetUiService.UpdateScoringSetAsync(ScoringSet);
                }

                // Null means the add or update failed; the dialog stays open and the toast text
                // names which of the two actions failed.
                if (response != null)
                {
                    modalDialogReference.Close();
                }
                else
                {
                    toastUiService.ShowToast("Oops!", $"We could not {(scoringSetId == Guid.Empty ? "add" : "update")} this scoring set at this time, please try again later", Comet.Common.Enums.ToastEnum.ToastStyle.Error);
                }
            }
        }
    }
}
