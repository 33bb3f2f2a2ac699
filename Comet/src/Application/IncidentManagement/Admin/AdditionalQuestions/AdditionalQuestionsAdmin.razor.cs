/*
 * A routed admin page for additional questions, shown inside MainLayout and guarded by the
 * incident management permission attribute. It re-renders whenever its view model reports a
 * property change. After calling the view model's Init it renders only a fixed heading.
 */
using Comet.Blazor.Common.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.IncidentManagement.Admin.AdditionalQuestions
{
    [Route("/incidentmanagement/admin/additionalquestions")]
    [Layout(typeof(MainLayout))]
    [HasIncidentManagementPermissions]
    public class AdditionalQuestionsAdmin : ComponentBase
    {
        [Inject]
        private AdditionalQuestionsAdminViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // InvokeAsync runs StateHasChanged on the renderer's context, because PropertyChanged
            // may be raised from elsewhere.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);

            ViewModel.Init();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3 b-kkecfxqxah>AdditionalQuestionsAdmin</h3>");
        }
    }
}
