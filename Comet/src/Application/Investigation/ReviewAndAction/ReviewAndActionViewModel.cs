/*
 * Builds the review-and-action table as a sorted list of comet factor rows. Each factor row holds
 * its root causes ordered by CometOrder, and each root cause holds its actions ordered by the
 * action entity's Order. InitAsync subscribes to three service streams before asking the services
 * to load. Once subscribed, a full factor list rebuilds Rows, an investigation sets ReadOnly, and
 * a single updated factor replaces only its own row. IsLoading starts true and drops only after
 * both loads are awaited, and Dispose ends all subscriptions through one CompositeDisposable.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationAction;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;
using ReviewAndActionResources = Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction;

namespace Comet.Application.Investigation.ReviewAndAction;

public class ReviewAndActionViewModel(
    IInvestigationCometFactorUiService investigationCometFactorUiService,
    IInvestigationStateUiService investigationStateUiService,
    IRootCauseAnalysisUiService rootCauseAnalysisUiService) : ViewModelBase, IDisposable
{
    /// <summary>
    /// Collects the three subscriptions made in InitAsync so that Dispose can end them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = [];

    private bool isLoading = true;
    private List<InvestigationCometFactorNavModel> cometFactors;
    private List<CometFactorRow> rows;
    private bool readOnly;

    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }

    public List<CometFactorRow> Rows
    {
        get => rows;
        set => SetValue(ref rows, value);
    }

    public bool ReadOnly
    {
        get => readOnly;
        set => SetValue(ref readOnly, value);
    }

    public async Task InitAsync(Guid investigationId)
    {
        // The subscriptions are registered before the loads below, so values the loads push reach
        // this view model's handlers.
        subscriptionSink.Add(investigationCometFactorUiService.CurrentCometFactors.Subscribe(OnNextCometFactors));
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        subscriptionSink.Add(rootCauseAnalysisUiService.CurrentCometFactorNav.Subscribe(OnNextCurrentCometFactorNav));

        await investigationStateUiService.InitAsync(investigationId);
        await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);

        // If no factor list has arrived by the time loading finishes, Rows becomes an empty list
        // rather than null, so the view renders an empty table.
        Rows ??= [];
        IsLoading = false;
    }

    private void OnNextCometFactors(List<InvestigationCometFactorNavModel> value)
    {
        cometFactors = value;
        // Rebuilds every row from scratch, ordered by the factor Number that is copied into Order.
        Rows = cometFactors
            .Select(CometFactorRow.FromCometFactor)
            .OrderBy(r => r.Order)
            .ToList();
    }

    private void OnNextInvestigation(InvestigationModel value)
    {
        // Editing is locked when the status equals the "CLS" code, or when the investigation is
        // archived or deleted.
        ReadOnly = value.Status == "CLS" || value.Archived || value.IsDeleted;
    }

    private void OnNextCurrentCometFactorNav(InvestigationCometFactorNavModel value)
    {
        // Swaps in one refreshed factor: the row with the same Id is dropped, the new row is
        // appended, and all rows are re-sorted. With rows at Order 1, 2 and 3, an update to the
        // factor numbered 2 lands back in second place. A factor with no matching row is added as
        // a new row.
        Rows = Rows
            .Where(r => r.Id != value.InvestigationCometFactorId)
            .Concat([CometFactorRow.FromCometFactor(value)])
            .OrderBy(r => r.Order)
            .ToList();
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public class CometFactorRow
    {
        public Guid Id { get; init; }
        public string Text { get; init; }
        public int Order { get; init; }
        public List<RootCauseRow> RootCauses { get; init; }
        /// <summary>
        /// False both when RootCauses is null and when it is empty.
        /// </summary>
        public bool HasRootCauses => RootCauses is { Count: > 0 };

        public static CometFactorRow FromCometFactor(InvestigationCometFactorModel cometFactor)
            => new()
            {
                Id = cometFactor.InvestigationCometFactorId,
                Text = $"{string.Format(ReviewAndActionResources.CometFactorNumber, cometFactor.Number)} - {cometFactor.Description}",
                Order = cometFactor.Number,
                RootCauses = cometFactor.InvestigationRootCauses
                    .OrderBy(rc => rc.CometOrder)
                    .Select(RootCauseRow.FromRootCause)
                    .ToList()
            };
    }

    public class RootCauseRow
    {
        public Guid Id { get; init; }
        public Guid CometFactorId { get; init; }
        public string Code { get; init; }
        public string Text { get; init; }
        public string Justification { get; init; }
        /// <summary>
        /// Unlike the init-only members, these three stay settable so the view can change the
        /// editing state and the action list on an existing row.
        /// </summary>
        public bool IsEditing { get; set; }
        public bool HasActions { get; set; }
        public List<ActionRow> Actions { get; set; }
        /// <summary>
        /// Keeps the source model alongside the flattened display fields.
        /// </summary>
        public InvestigationRootCauseModel Model { get; init; }

        public static RootCauseRow FromRootCause(InvestigationRootCauseModel rootCause)
            => new()
            {
                Id = rootCause.InvestigationRootCauseId,
                CometFactorId = rootCause.InvestigationCometFactorId,
                Code = rootCause.RootCause,
                Text = rootCause.RootMap.RootCause,
                Justification = rootCause.Details,
                HasActions = rootCause.HasActions,
                Actions = rootCause.InvestigationActions
                    .OrderBy(a => a.ActionEntity.Order)
                    .Select(ActionRow.FromAction)
                    .ToList(),
                Model = rootCause
            };
    }

    public class ActionRow
    {
        public Guid Id { get; init; }
        public string Name { get; init; }
        /// <summary>
        /// Settable, so the underlying action model can be replaced without rebuilding the row.
        /// </summary>
        public InvestigationActionModel Model { get; set; }

        public static ActionRow FromAction(InvestigationActionModel action)
            => new()
            {
                Id = action.InvestigationActionId,
                Name = action.ActionEntity.Name,
                Model = action
            };
    }
}
