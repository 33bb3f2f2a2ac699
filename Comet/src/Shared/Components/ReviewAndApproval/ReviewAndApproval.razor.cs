/*
 * Hosts the review-and-approval area for one entity and hands all of its state and behaviour to an
 * injected view model. One-time settings such as the entity, the permissions, the type filters and
 * the callbacks go to Init once, when the component is initialized. The flags that can change
 * (IsEdit, Complete, ReviewRequired, ApprovalRequired) are passed again on every parameter update.
 * Each property change the view model raises triggers a re-render.
 */
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Model.Models.Review;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization.Infrastructure;
using Microsoft.AspNetCore.Components.Rendering;
using Comet.Resources.ReviewAndApproval;
using Syncfusion.Blazor.Grids;

namespace Comet.Shared.Components.ReviewAndApproval;

public partial class ReviewAndApproval<TModel> : ComponentBase, IDisposable
    where TModel : class
{
    #region Parameters

    [Parameter] public RenderFragment DraftActions { get; set; }
    [Parameter] public RenderFragment CompleteActions { get; set; }

    [Parameter] public bool ReviewRequired { get; set; }

    [Parameter] public bool ApprovalRequired { get; set; }

    [Parameter] public bool IsEdit { get; set; }

    [Parameter] public bool Complete { get; set; }

    [Parameter] public Guid EntityId { get; set; }

    [Parameter] public Guid LocationId { get; set; }

    [Parameter] public PermissionSet ApprovalPermission { get; set; }

    [Parameter] public PermissionSet ReviewPermission { get; set; }

    [Parameter] public string InspectionType { get; set; }

    [Parameter] public string IncidentType { get; set; }
    [Parameter] public string NavigationPrefix { get; set; }
    [Parameter] public bool SingleApproval { get; set; }
    [Parameter] public bool SingleReview { get; set; }
    [Parameter] public EventCallback ReloadEntity { get; set; }
    /// <summary>
    /// Passed to Init unchanged, so it stays null unless the host supplies a requirements check.
    /// </summary>
    [Parameter] public Func<bool, Task<List<string>>> CheckRequirements { get; set; } = null;
    [Parameter] public bool IsCometLite { get; set; }

    #endregion

    #region DI

    [Inject] private ReviewAndApprovalViewModel<TModel> ViewModel { get; set; }

    #endregion

    private SfGrid<ReviewModel> table;

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync moves the re-render onto the renderer's context, because the view model may
        // raise the event from another thread. The handler is attached once, here, before Init, so
        // changes raised during Init are also rendered.
        ViewModel.PropertyChanged += (sender, e) => { InvokeAsync(StateHasChanged); };
        // Values passed here are read only once; later changes to these parameters do not reach
        // the view model.
        await ViewModel.Init(EntityId, ApprovalPermission, ReviewPermission, InspectionType, IncidentType, NavigationPrefix, SingleApproval , SingleReview, ReloadEntity , CheckRequirements, IsCometLite);
    }

    protected override void OnParametersSet()
    {
        // Runs on every parameter update. On first render Blazor calls it only after
        // OnInitializedAsync has completed, so Init has always run before the first SetParameters
        // call.
        ViewModel.SetParameters(IsEdit, Complete, ReviewRequired, ApprovalRequired);
    }

    public void Dispose()
    {
        // Disposes the view model together with the component when it leaves the render tree.
        ViewModel.Dispose();
    }
}
