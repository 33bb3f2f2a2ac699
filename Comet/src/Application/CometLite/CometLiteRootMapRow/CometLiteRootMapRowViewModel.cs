/*
 * Holds the state of one root map row: its display fields, whether a root cause exists for it
 * under the current factor (IsChecked), and the Details text, which is validated through an
 * EditContext built over this view model. InitAsync must run first: it stores the factor id,
 * copies the row fields, loads any existing root cause and subscribes to notepad subcategory
 * changes. RefreshAsync repeats only the copy and the load. Checking the row creates a root cause,
 * and unchecking deletes it only when Details is blank.
 */
namespace Comet.Application.CometLite.CometLiteRootMapRow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Reactive.Disposables;
    using System.Threading.Tasks;

    using Comet.Application.CometLite.Services.Interfaces;
    using Comet.Application.Investigation.Services.Interfaces;
    using Comet.Model.InvestigationRootCause;
    using Comet.Model.Resources.ValidationMessages;
    using Comet.Model.RootMap;
    using Comet.Services.Interface;
    using Comet.Shared.Abstractions;
    using Comet.UiServices.Interface;

    using Microsoft.AspNetCore.Components.Forms;

    using Syncfusion.Blazor.Buttons;

    /// <summary>
    /// View model for CometLiteRootMapRow.
    /// </summary>
    public class CometLiteRootMapRowViewModel : ViewModelBase, IDisposable
    {
        private readonly IRootCauseUiService rootCauseUiService;
        private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;
        private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private bool disabled;
        private Guid cometFactorId;
        private string details;
        private bool isChecked;
        private RootMapModel rootMap;
        private string code;
        private string rootCause;
        private string description;
        /// <summary>
        /// Starts as an empty model, but LoadRootCause replaces it with null when the service finds
        /// no root cause for this row.
        /// </summary>
        private InvestigationRootCauseModel rootCauseModel = new InvestigationRootCauseModel();

        public CometLiteRootMapRowViewModel(
            IRootCauseUiService rootCauseService,
            ICometLiteNotepadUiService cometLiteNotepadUiService,
            IInvestigationCometFactorUiService investigationCometFactorUiService,
            IInvestigationStateUiService investigationStateUiService)
        {
            this.rootCauseUiService = rootCauseService;
            this.cometLiteNotepadUiService = cometLiteNotepadUiService;
            this.investigationCometFactorUiService = investigationCometFactorUiService;
            this.investigationStateUiService = investigationStateUiService;
        }

        /// <summary>
        /// Gets or sets a value indicating whether CometLiteRootMapRow is disabled.
        /// </summary>
        public bool Disabled
        {
            get => this.disabled;
            set => this.SetValue(ref this.disabled, value);
        }

        /// <summary>
        /// LoadRootCause writes the backing field directly, so its updates raise no notification
        /// through this setter.
        /// </summary>
        public InvestigationRootCauseModel RootCauseModel
        {
            get => this.rootCauseModel;
            set => this.SetValue(ref this.rootCauseModel, value, true);
        }

        /// <summary>
        /// Gets or sets EditContext.
        /// </summary>
        public EditContext EditContext { get; set; }

        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        public string Code
        {
            get => this.code;
            set => this.SetValue(ref this.code, value);
        }

        /// <summary>
        /// Gets or sets RootCause.
        /// </summary>
        public string RootCause
        {
            get => this.rootCause;
            set => this.SetValue(ref this.rootCause, value);
        }

        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        public string Description
        {
            get => this.description;
            set => this.SetValue(ref this.description, value);
        }

        /// <summary>
        /// Gets or sets Details.
        /// </summary>
        [Required(
            ErrorMessageResourceName = "RequiredErrorDetailsRootCause",
            ErrorMessageResourceType = typeof(ValidationMessages))]
        public string Details
        {
            // The Required check, run by EditContext.Validate in SaveDetails, rejects both empty
            // and whitespace-only text.
            get => this.details;
            set => this.SetValue(ref this.details, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsChecked.
        /// </summary>
        public bool IsChecked
        {
            get => this.isChecked;
            set => this.SetValue(ref this.isChecked, value);
        }

        /// <summary>
        /// Init view model.
        /// </summary>
        /// <param name="cometFactorId">The comet factor identifier.</param>
        /// <param name="rootMapModel">The root map model.</param>
        /// <param name="disabled">Whether the row is disabled.</param>
        /// <returns>Task.</returns>
        public async Task InitAsync(Guid cometFactorId, RootMapModel rootMapModel, bool disabled)
        {
            this.Disabled = disabled;
            // Cleared first so that a row with no root cause starts blank; LoadRootCause
            // overwrites it only when a root cause exists.
            this.Details = string.Empty;
            this.cometFactorId = cometFactorId;
            this.SetState(rootMapModel);
            // SetState must store rootMap before this call, because LoadRootCause reads its
            // RootMapId.
            await this.LoadRootCause();
            // The EditContext wraps this view model, so validation reads the attributes on its
            // properties, such as Details.
            this.EditContext = new EditContext(this);
            // Subscribed only after SetState, since the handler looks up the dictionary by
            // rootMap.SubCategory.
            this.subscriptionSink.Add(this.cometLiteNotepadUiService.CheckedNotepadSubCategories.Subscribe(this.OnNextCheckedNotepadSubCategories));
        }

        /// <summary>
        /// Refreshes the RootMap component after parameters have been updated.
        /// </summary>
        /// <param name="rootMapModel">The RootMapModel.</param>
        /// <param name="disabled">Whether RootMap component is disabled.</param>
        public async Task RefreshAsync(RootMapModel rootMapModel, bool disabled)
        {
            this.Disabled = disabled;
            this.SetState(rootMapModel);
            // Unlike InitAsync, this does not reset Details, so previous text stays when no root
            // cause is found.
            await this.LoadRootCause();
        }

        /// <summary>
        /// Occurs when checked notepad cateogires change.
        /// </summary>
        /// <param name="incomingCheckedNotepadSubCategories">Checked notepad categories.</param>
        private void OnNextCheckedNotepadSubCategories(Dictionary<string, bool> incomingCheckedNotepadSubCategories)
        {
            // Requires the dictionary to contain this row's subcategory; otherwise the indexer
            // throws KeyNotFoundException. An unchecked subcategory clears the row locally only
            // and sends no delete.
            if (!incomingCheckedNotepadSubCategories[this.rootMap.SubCategory])
            {
                this.IsChecked = false;
                this.Details = string.Empty;
            }
        }

        /// <summary>
        ///  Occurs when RootMap has been checked.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task OnRootMapChecked(ChangeEventArgs<bool> args)
        {
            if (args.Checked)
            {
                // A create needs only the factor id and the RootMapId. The returned model goes
                // straight to LoadRootCause, which fetches again only if that model is null.
                var createModel = new InvestigationRootCauseCreateModel
                {
                    InvestigationCometFactorId = this.cometFactorId,
                    RootMapId = this.rootMap.RootMapId,
                };
                var model = await this.rootCauseUiService.CreateRootCauseAsync(createModel);
                await this.LoadRootCause(model);
                // After a create, the factors of the whole investigation are reloaded, using the
                // id held by the state service.
                await this.investigationCometFactorUiService.LoadInvestigationCometFactors(this.investigationStateUiService.InvestigationId);
            }
            else if (string.IsNullOrWhiteSpace(this.Details))
            {
                // The delete uses the ids stored on the loaded root cause, not this row's fields.
                // When Details has text, unchecking sends nothing.
                await this.rootCauseUiService.DeleteByRootCauseAsync(this.rootCauseModel.InvestigationCometFactorId, this.rootCauseModel.RootMapId.Value);
                // If the delete took effect, the fetch returns null and IsChecked becomes false.
                await this.LoadRootCause();
            }
        }

        /// <summary>
        /// Occurs when details RootCause has changed.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task SaveDetails()
        {
            // Nothing is saved when validation fails, so blank Details are not written from here.
            if (this.EditContext.Validate())
            {
                if (!string.IsNullOrWhiteSpace(this.Details))
                {
                    // For example, "  loose bolt " is stored as "loose bolt".
                    this.Details = this.Details.Trim();
                }

                this.rootCauseModel.Details = this.Details;
                // The whole loaded model is sent with its new Details, and any text the service
                // returns replaces the local value.
                var model = await this.rootCauseUiService.UpdateRootCauseAsync(this.rootCauseModel);

                if (model != null)
                {
                    this.Details = model.Details;
                }
            }
        }

        /// <summary>
        /// Load root cause.
        /// </summary>
        /// <param name="rootCause">The root cause model.</param>
        public async Task LoadRootCause(InvestigationRootCauseModel rootCause = null)
        {
            // The argument is assigned first, so passing null always leads to a fetch by the
            // stored factor id and this row's RootMapId.
            this.rootCauseModel = rootCause;
            this.rootCauseModel ??= await this.rootCauseUiService.GetRootCauseAsync(this.cometFactorId, this.rootMap.RootMapId);

            // A root cause that is found marks the row as checked and shows its saved Details.
            if (this.rootCauseModel != null)
            {
                this.IsChecked = true;
                this.Details = this.rootCauseModel.Details;
            }
            else
            {
                this.IsChecked = false;
            }
        }

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <param name="rootMapModel">Incoming RootMapModel.</param>
        public void SetState(RootMapModel rootMapModel)
        {
            // Keeps the whole model for later id and subcategory lookups, and copies three display
            // fields into properties that raise notifications.
            this.rootMap = rootMapModel;
            this.Description = rootMapModel.Description;
            this.Code = rootMapModel.Code;
            this.RootCause = rootMapModel.RootCause;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }
    }
}
