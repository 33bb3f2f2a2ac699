using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Audit;
using Comet.Model.AuditReferenceFile;
using Comet.Model.AuditSection;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.Investigation;
using Comet.Model.ScoringSet;
using Comet.Model.Tag;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Audit State Ui Service
    /// </summary>
    public interface IAuditStateUiService : IUiService
    {
        /// <summary>
        /// Audit Requiered function
        /// </summary>
        event Func<Task> FindingsSent;

        /// <summary>
        /// Audit findings state change action
        /// </summary>
        event Action StateChanged;

        /// <summary>
        /// Gets Audit Reference Files value
        /// </summary>
        IObservable<List<AuditReferenceFileModel>> AuditReferenceFiles { get; }

        /// <summary>
        /// Gets Current Audit value
        /// </summary>
        IObservable<AuditModel> CurrentAudit { get; }

        /// <summary>
        /// Gets Current Audit Investigaations value
        /// </summary>
        IObservable<List<InvestigationModel>> CurrentAuditInvestigations { get; }

        /// <summary>
        /// Gets Current Audit Section value
        /// </summary>
        IObservable<AuditSectionModel> CurrentAuditSection { get; }

        /// <summary>
        /// Check for if audit is closed
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// Gets Audit Loading value
        /// </summary>
        IObservable<bool> IsLoading { get; }

        /// <summary>
        /// Gets Audit Score value
        /// </summary>
        IObservable<List<ScoreModel>> Scores { get; }

        /// <summary>
        /// Gets Audit Selected findings count
        /// </summary>
        IObservable<int> SelectedFindingsCount { get; }

        /// <summary>
        /// Gets or sets Audit Id value
        /// </summary>
        Guid AuditId { get; set; }

        /// <summary>
        /// Check for if audit optional parameters are handled
        /// </summary>
        bool AreOptionalParametersHandled { get; set; }

        /// <summary>
        /// Create Audit Holding Investigation
        /// </summary>
        /// <returns></returns>
        Task CreateHoldingInvestigationAsync();

        /// <summary>
        /// Delete Audit Section Question
        /// </summary>
        /// <param name="auditId"></param>
        /// <returns></returns>
        Task DeleteAuditSectionQuestionAsync(Guid auditId);

        /// <summary>
        /// Check if Finding is selected or not
        /// </summary>
        /// <param name="findingId"></param>
        /// <returns></returns>
        bool IsFindingSelected(Guid findingId);

        /// <summary>
        /// Toggle Audit Finding selection
        /// </summary>
        /// <param name="findingId"></param>
        void ToggleFindingSelection(Guid findingId);

        /// <summary>
        /// Gets all Tags Value
        /// </summary>
        /// <returns></returns>
        Task<List<TagModel>> GetAllTags();

        /// <summary>
        /// Gets Selected Audit Section Index Value 
        /// </summary>
        /// <returns></returns>
        int GetSelectedSectionIndex();

        /// <summary>
        /// Audit State Ui Service Initializing
        /// </summary>
        /// <param name="auditId"></param>
        /// <returns></returns>
        Task InitAsync(Guid auditId, bool ignoreFilters = false);

        /// <summary>
        /// Load Audit By Finding Id
        /// </summary>
        /// <param name="findingId"></param>
        /// <returns></returns>
        Task LoadAuditFromFindingId(Guid findingId);

        /// <summary>
        /// Load Current Audit
        /// </summary>
        /// <param name="auditId"></param>
        /// <returns></returns>
        Task LoadCurrentAuditAsync(Guid auditId, bool ignoreFilters = false);

        /// <summary>
        /// Load Current Audit Section
        /// </summary>
        /// <param name="auditSection"></param>
        void LoadCurrentAuditSection(AuditSectionModel auditSection);

        /// <summary>
        /// Load Audit Investigations
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task LoadInvestigationsByAuditIdAsync(Guid id);

        /// <summary>
        /// Refresh Audit
        /// </summary>
        /// <returns></returns>
        Task RefreshAuditAsync();

        /// <summary>
        /// Removes Investigation Id From Audit Section Question Finding when holding Investigation is deleted from table 
        /// </summary>
        /// <param name="auditSectionQuestionFindingId"> The Audit Id of the finding</param>
        /// <returns></returns>
        Task RemoveInvestigationIdFromFindingAsync(Guid auditSectionQuestionFindingId);

        /// <summary>
        /// Set Selected Section Index
        /// </summary>
        /// <param name="index"></param>
        void SetSelectedSectionIndex(int index);

        /// <summary>
        /// Toggles Audit Question Completed
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        Task ToggleQuestionCompletedAsync(AuditSectionQuestionModel question);

        /// <summary>
        /// Update Audit
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<AuditModel> UpdateAuditAsync(AuditModel model);

        /// <summary>
        /// Deletes or restores the Audit
        /// </summary>
        /// <returns></returns>
        Task<AuditModel> ToggleAuditDeleted(Guid auditId);
    }
}
