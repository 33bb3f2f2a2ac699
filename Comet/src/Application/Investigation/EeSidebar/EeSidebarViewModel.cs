/*
 * Tracks whether the expert extension sidebar should show and for which extension investigation.
 * Init subscribes to the toolbar's open stream and the current-investigation stream: Visible
 * mirrors the open flag, and ExtensionInvestigation is true when the investigation carries an
 * extension investigation id, which is then copied. HtmlAttribute supplies the CSS class that the
 * sidebar component passes on.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;

using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

using Comet.Shared.Abstractions;
using Comet.Services.Interface;

namespace Comet.Application.Investigation.EeSidebar;

public class EeSidebarViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationToolbarUiService invesitgationToolbarUiService;

    public EeSidebarViewModel(IInvestigationStateUiService investigationStateUiService, IInvestigationToolbarUiService invesitgationToolbarUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.invesitgationToolbarUiService = invesitgationToolbarUiService;
    }


    /// <summary>
    /// A public mutable field handed to the sidebar as its HtmlAttributes.
    /// </summary>
    public Dictionary<string, object> HtmlAttribute = new()
    {
        { "class", "ee-side-bar" }
    };

    /// <summary>
    /// Holds both subscriptions from Init; Dispose ends them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    private bool visible;
    private bool extensionInvestigation;

    private Guid extensionInvestigationId;

    public bool Visible
    {
        get
        {
            return visible;
        }
        set
        {
            SetValue(ref visible, value);
        }
    }

    public bool ExtensionInvestigation
    {
        get
        {
            return extensionInvestigation;
        }
        set
        {
            SetValue(ref extensionInvestigation, value);
        }
    }

    public Guid ExtensionInvestigationId
    {
        get
        {
            return extensionInvestigationId;
        }
        set
        {
            SetValue(ref extensionInvestigationId, value);
        }
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init()
    {
        subscriptionSink.Add(invesitgationToolbarUiService.EeSidebarOpen.Subscribe(OnNextEeSidebarOpen));
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
    }

    private void OnNextEeSidebarOpen(bool incomingEeSidebarOpen)
    {
        Visible = incomingEeSidebarOpen;
    }

    /// <summary>
    /// The toggled state returns through EeSidebarOpen into Visible; it is not set here.
    /// </summary>
    public void ToggleEeSidebar()
    {
        invesitgationToolbarUiService.ToggleEeSidebar();
    }

    private void OnNextCurrentInvestigation(InvestigationModel incomingInvestigation)
    {
        // ExtensionInvestigationId is nullable; when it is null, the previous id is kept, but
        // ExtensionInvestigation becomes false, so the sidebar stops rendering.
        ExtensionInvestigation = incomingInvestigation.ExtensionInvestigationId != null;

        if (extensionInvestigation)
            ExtensionInvestigationId = incomingInvestigation.ExtensionInvestigationId.Value;
    }
}
