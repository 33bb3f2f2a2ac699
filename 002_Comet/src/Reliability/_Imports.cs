// Global using directives

global using Radzen;
global using Comet.Blazor.Common;
global using Comet.Blazor.Common.Services.Interfaces;
global using Comet.Blazor.Common.Services;
global using Comet.Common.StaticSettings;
global using Comet.Model.Collection;
global using System.Collections;
global using Comet.RestServices.Interfaces;
global using Comet.Shared.Common;
global using Comet.Shared.Models;
global using Microsoft.Extensions.Configuration;
global using Syncfusion.Blazor;
global using Syncfusion.Blazor.Notifications;
global using Syncfusion.Blazor.Navigations;
global using ToastLocation = Comet.Blazor.Common.Services.Interfaces.ToastLocation;
global using Syncfusion.Blazor.DropDowns;
global using Syncfusion.Blazor.RichTextEditor;
global using Syncfusion.Blazor.Grids;
global using Syncfusion.Blazor.Calendars;
global using Syncfusion.Blazor.NumericTextBox;
global using Microsoft.Extensions.Primitives;
global using Microsoft.AspNetCore.Authorization;
global using Microsoft.AspNetCore.Components.Authorization;
global using Comet.Common;
global using Comet.Common.Models;
global using Comet.Shared;
global using System.Net;
global using Syncfusion.Blazor.Inputs;
global using Comet.Model;
global using Comet.Reliability.Domain.RootCauseAnalysis;
global using Comet.Reliability.Domain.RootCauseAnalysis.Services;
global using Microsoft.AspNetCore.Components.Routing;
global using Comet.Blazor.Common.Services.StatusStore;
global using Extensions = Comet.Blazor.Common.Extensions;
global using XmlValidator;
global using Comet.Blazor.Common.Services.Grid;
global using Microsoft.AspNetCore.Components.DragDrop;
global using Comet.Blazor.Common.Components;
global using Comet.Blazor.Common.Components.Calendar;
global using System.ComponentModel;
global using Microsoft.AspNetCore.Components.Forms;

// CometFactor - Health Check
global using Microsoft.AspNetCore.Components.Web;
global using Comet.Management.Models;
global using System.Globalization;
global using Comet.Barrier.Domain;
// CometFactor - Health Check End

// Reports
global using Syncfusion.Blazor.Schedule;
global using Syncfusion.Blazor.Diagram;
global using Syncfusion.Blazor.Data;
// Reports - End

//BA
global using static Comet.Portfolio.Domain.Advanced.BowTieArchitect;

global using Comet.Reliability.ViewModel;
global using Comet.Reliability.Pages.Cases.StatusModal;
global using Comet.Reliability.Pages.Cases.Delete;
global using Comet.Reliability.Pages.Cases.Confirm;
global using Comet.Reliability.Pages.RootCause;
global using Comet.Model.Enums;
global using Comet.Reliability.Administration.Permissions;
global using Comet.Portfolio.Domain;
global using Microsoft.Extensions.Options;
global using Microsoft.AspNetCore.Components.Rendering;
global using Syncfusion.Blazor.Charts;
global using Comet.Example.Bowtie;
global using Comet.Blazor.Common.Components.Notifications;

// SignalR Inbound
global using Comet.Reliability.ViewModel.SignalR;
using Microsoft.AspNetCore.Components;

namespace Comet.Reliability
{
    /// <summary>
    /// Component with an empty render tree; it has no markup of its own, so the global using
    /// directives above are what this file contributes to every file in the project.
    /// </summary>
    public class _Imports : ComponentBase
    {
        /// <summary>
        /// Left empty on purpose: rendering this component produces nothing. Markup added here
        /// would render wherever _Imports is used as a component.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }
    }
}
