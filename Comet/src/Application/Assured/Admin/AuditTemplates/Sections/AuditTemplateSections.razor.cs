/*
 * Code-behind for the page listing audit template sections. It re-renders on every view model
 * property change, initializes the view model once, and disposes the view model when the page is
 * disposed.
 */
using Comet.Shared;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;

namespace Comet.Application.Assured.Admin.AuditTemplates.Sections;

[Layout(typeof(MainLayout))]
public partial class AuditTemplateSections : IDisposable
{
    [Inject] AuditTemplateSectionsViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (s, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        ViewModel.Init();
        base.OnInitialized();
    }
    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
