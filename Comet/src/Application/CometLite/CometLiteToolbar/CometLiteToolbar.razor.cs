/*
 * Page whose injected toolbar view model is initialised synchronously, with the page re-rendering
 * on every PropertyChanged the view model raises.
 */
using System;

using Comet.Application.CometLite.CometLiteToolbar;
using Comet.Shared;

using Microsoft.AspNetCore.Components;

namespace Comet.Application.CometLite.CometLiteToolbar;

[Layout(typeof(MainLayout))]
public partial class CometLiteToolbar
{
    [Inject]
    private CometLiteToolbarViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        ViewModel.Init();
        base.OnInitialized();
    }
}
