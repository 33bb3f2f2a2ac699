/*
 * Renders the approval step of a case from an injected view model. Nothing is drawn until the view
 * model reports that it is initialized. After that the page shows either the shared
 * review-and-approval component or a warning with a way back. On initialization the component
 * subscribes to the view model's property changes and then asks it to load the case named by the
 * route's CaseId, so later changes re-render the page. Buttons and callbacks in the markup call
 * view model methods to reload, reopen or navigate, and disposing the component disposes the view
 * model.
 */
using Comet.Application.IncidentManagement.Workflow.Step4;
using Comet.Blazor.Common.Common;
using Comet.Common.Permissions;
using Comet.Model.Models.Case;
using Comet.Shared.Components.InfoPanel;
using Comet.Shared.Components.ReviewAndApproval;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.IncidentManagement.Workflow.Step5;


[HasIncidentManagementPermissions]
[Layout(typeof(CaseLayout))]
[Route("/incidentmanagement/case/review-and-approval/{CaseId:guid}")]
public class CaseReviewAndApproval : ComponentBase, IDisposable
{
    /// <summary>
    /// Bound from the route's guid segment. It is passed once to the view model's InitAsync and not
    /// read again by this component.
    /// </summary>
    [Parameter]
    public Guid CaseId { get; set; }
    
    [Inject]
    private CaseReviewAndApprovalViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The tree stays empty until InitAsync finishes, so the first render shows nothing and the
        // page fills in once IsInitialized changes.
        if (!ViewModel.IsInitialized)
        {
            return;
        }

        if (ViewModel.ShowApproval)
        {
            // InfoPanelVisible is true only when the checklist is non-empty, which keeps
            // Checklist[0] in range. Only that first entry is shown.
            if (ViewModel.InfoPanelVisible)
            {
                // The numeric sequence arguments are fixed per source position, and the renderer
                // matches nodes between renders by them. Any added node needs its own unused
                // number.
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "style", "padding: 0 12px 0 12px;");
                builder.OpenComponent<InfoPanel>(2);
                builder.AddComponentParameter(3, "Type", "error");
                builder.AddComponentParameter(4, "Content", ViewModel.CaseModel.Checklist[0]);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(5, "div");
            builder.OpenComponent<ReviewAndApproval<CaseModel>>(6);
            builder.AddComponentParameter(7, "ApprovalRequired", true);
            builder.AddComponentParameter(8, "ReviewRequired", false);
            builder.AddComponentParameter(9, "IsEdit", ViewModel.IsEdit);
            builder.AddComponentParameter(10, "Complete", ViewModel.Complete);
            builder.AddComponentParameter(11, "EntityId", ViewModel.CaseModel.CaseId);
            builder.AddComponentParameter(12, "ApprovalPermission", (PermissionSet)IncidentManagementPermissions.CaseApprove);
            // The cast requires the loaded case to be a CreateCaseModel at run time. Any other
            // CaseModel type throws InvalidCastException here during rendering.
            builder.AddComponentParameter(13, "IncidentType", ((CreateCaseModel)ViewModel.CaseModel).IncidentType);
            builder.AddComponentParameter(14, "NavigationPrefix", "incidentmanagement/case/");
            builder.AddComponentParameter(15, "SingleApproval", true);
            // The callback is created against this component, so after the reload task completes
            // this component is asked to re-render.
            builder.AddComponentParameter(16, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadCase));
            builder.AddComponentParameter(17, "CheckRequirements", ViewModel.CheckRequirements);
            // This is passed as an untyped attribute holding a render fragment. It adds the reopen
            // button only when the view model allows it, which needs an admin, a closed case and
            // approval enabled.
            builder.AddAttribute(18, "CompleteActions", (RenderFragment)(actions =>
            {
                if (ViewModel.ReopenButtonIsShown)
                {
                    actions.OpenComponent<SfButton>(19);
                    actions.AddComponentParameter(20, "CssClass", "mr-2");
                    actions.AddComponentParameter(21, "OnClick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ReopenCase));
                    actions.AddComponentParameter(22, "IsPrimary", true);
                    actions.AddAttribute(23, "ChildContent", (RenderFragment)(content =>
                        content.AddContent(24, "Reopen Case")));
                    actions.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            // Shown when the case's approval is not shown under the current settings. Its button
            // sends the user back to the case details page.
            builder.OpenComponent<Comet.Shared.Components.Warning>(25);
            builder.AddComponentParameter(26, "Title", "Approval Disabled");
            builder.AddComponentParameter(27, "Message", "Approval workflow is currently disabled.");
            builder.AddComponentParameter(28, "CssClass", "mx-auto");
            builder.AddAttribute(29, "Actions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<SfButton>(30);
                actions.AddComponentParameter(31, "IsPrimary", true);
                actions.AddComponentParameter(32, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToStepOne));
                actions.AddAttribute(33, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(34, "Back to Step 1")));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync, so changes reported while InitAsync runs, such
        // as IsInitialized, already re-render the page. InvokeAsync moves the re-render onto the
        // renderer's context, because changes can arrive from the case subscription.
        this.ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync(CaseId);
    }
    
    public void Dispose()
    {
        // Disposing the view model also ends its case subscription.
        ViewModel?.Dispose();
    }
}
