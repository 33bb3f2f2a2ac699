/*
 * Editing page for one audit template, reached with or without a template id. It hands the id to
 * an injected view model, re-renders whenever that model raises PropertyChanged, and disposes the
 * model with the page.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Comet.Application.Assured.Admin.AuditTemplates.Questions;
using Comet.Application.Assured.Admin.AuditTemplates.Sections;
using Comet.Application.Assured.Admin.AuditTemplates.QuestionDetails;
using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Assured.Admin.AuditTemplates.Template;

[HasPermission(Permissions.AssuredPermissions.TemplateEditor)]
[Layout(typeof(MainLayout))]
[Route("/assured/admin/audittemplate/{AuditTemplateId:guid}")]
[Route("/assured/admin/audittemplate")]
public partial class AuditTemplate : IDisposable
{
    /// <summary>
    /// Null when the page is opened through the route that has no id.
    /// </summary>
    [Parameter]
    public Guid? AuditTemplateId { get; set; }

    [Inject]
    private IAuditTemplateViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before InitAsync lets changes made during initialization trigger a
        // re-render. InvokeAsync moves StateHasChanged onto the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

        await ViewModel.InitAsync(AuditTemplateId);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
