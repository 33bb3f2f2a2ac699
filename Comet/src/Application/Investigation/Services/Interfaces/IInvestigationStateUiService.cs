/*
 * Declares shared state for an open investigation. Observables cover the current investigation,
 * the selected event and event data, audit findings, evidence count, evidence mode and loading.
 * Settable properties and synchronous methods edit events, event data and evidence. InitAsync
 * takes the investigation id, while RefreshInvestigationAsync and LoadCurrentInvestigation take
 * none, so they can only act on state already set. Checklists produced here are lists of strings,
 * the same type ShowSnaggingList accepts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Common.Enums;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Models.RootMap;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Models.Setting;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IInvestigationStateUiService : IUiService
    {
        IObservable<InvestigationModel> CurrentInvestigation { get; }
        IObservable<InvestigationEventModel> SelectedEvent { get; }
        IObservable<InvestigationEventDataModel> SelectedEventData { get; }

        IObservable<List<AuditSectionQuestionFindingModel>> CurrentAuditFindings { get; }

        IObservable<AuditSectionQuestionFindingModel> CurrentFinding { get; }
        IObservable<int> EvidenceCount { get; }
        IObservable<bool> IsEvidenceMode { get; }
        IObservable<bool> IsLoading { get; }
        /// <summary>
        /// Evidence has a public setter as well as AddEvidence and RemoveEvidence, so it can be
        /// replaced wholesale or edited item by item.
        /// </summary>
        ICollection<Guid> Evidence { get; set; }
        InvestigationModel Investigation { get; set; }
        Guid InvestigationId { get; set; }
        void AddEvidence(Guid evidenceId);
        bool AllEventsAssessed();
        void ApplyEvidence();
        Task InitAsync(Guid investigationId);
        Task RefreshInvestigationAsync();
        void RemoveEvidence(Guid evidenceId);
        void SetEvidenceMode(bool isEvidenceMode);
        void SetLoading(bool isLoading);
        void SetSelectedEvent(InvestigationEventModel investigationEventModel);
        void SetSelectedEventData(InvestigationEventDataModel investigationEventDataModel);
        bool IsBarrierAssignedToInvestigation(Guid? barrierId);
        bool IsChangeAssignedToInvestigation(Guid changeId);
        InvestigationEventModel GetPrimaryInvestigationEvent();
        /// <summary>
        /// The nullable annotation allows null for the findings list.
        /// </summary>
        void SetCurrentFindings(List<AuditSectionQuestionFindingModel>? currentAuditFindings);
        void SetCurrentFinding(AuditSectionQuestionFindingModel selectedFinding);
        void SetSelectedEventToPreviousTile(Guid investigationEventId);
        void SetSelectedEventToCurrentColumn(Guid investigationEventId);
        /// <summary>
        /// Returns object?, so callers must test the runtime type and must allow for null.
        /// </summary>
        object? GetEventOrEventDataIfEvidenceNotSaved();
        bool IsEvidenceAtMaximum();
        void RemoveEvent(Guid investigationEventId);
        void UpdateEvent(InvestigationEventModel updatedEvent);
        void UpdateEvents(IEnumerable<InvestigationEventModel> updatedEvents);
        void AddEvent(InvestigationEventModel newEvent);
        /// <summary>
        /// insertLeft picks the side of targetInvestigationEventId on which newEvent goes.
        /// </summary>
        void InsertEvent(InvestigationEventModel newEvent, Guid targetInvestigationEventId, bool insertLeft);
        public void UpdateEventData(InvestigationEventDataModel updatedData);
        void UpdateEventDataOrder(Guid investigationEventId, List<InvestigationEventDataModel> updatedDatas);
        void AddEventData(InvestigationEventDataModel newData);
        void RemoveEventData(Guid investigationEventDataId);
        bool DoAllCometFactorsHaveEvidence(List<InvestigationCometFactorNavModel> cometFactors);
        /// <summary>
        /// isApproval and showModal default to true here, while ShowSnaggingList defaults
        /// isApproval to false, so omitting isApproval gives different modes in the two calls.
        /// </summary>
        Task<List<string>> CheckRequirements(InvestigationModel investigation,
            List<InvestigationCometFactorModel> cometFactors, bool isApproval = true, bool showModal = true);
        bool AreAllBarriersAssigned();
        Task LoadCurrentInvestigation();
        Task GenerateAndDownloadReport(bool summary);
        /// <summary>
        /// Synchronous, with settings passed in explicitly; investigation may be null.
        /// </summary>
        List<string> GetChecklist(InvestigationModel? investigation, List<InvestigationCometFactorModel> cometFactors,
            SettingCollection settings);

        Task ShowSnaggingList(List<string> checklist, string? format, bool isApproval = false);

    }
}
