/*
 * Code-behind for the glossary terms admin page, gated by a permission attribute. On
 * initialisation it subscribes to the view model's PropertyChanged to trigger re-renders, then
 * awaits the view model's InitAsync. A toolbar click wraps the grid reference in an Excel export
 * service and passes it to the view model. Disposal is forwarded to the view model.
 */
using Comet.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Comet.Model.Models.GlossaryTerm;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.RichTextEditor;
using Syncfusion.Blazor.SplitButtons;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Spinner;
using Comet.Services;
using ToolbarItem = Syncfusion.Blazor.Navigations.ToolbarItem;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.Administration.GlossaryTerms
{
  [HasPermission(Permissions.InvestigatePermissions.Admin)]
  [Route("/admin/glossaryterms")]
  [Layout(typeof(Comet.Shared.AdminLayout))]
  public partial class GlossaryTerms : IDisposable
  {
    [Inject]
    private GlossaryTermsViewModel ViewModel { get; set; }

    /// <summary>
    /// Set by the grid's @ref after the first render; the export reads it.
    /// </summary>
    private SfGrid<GlossaryTermModel> tableGrid;

    protected override async Task OnInitializedAsync()
    {
      // InvokeAsync routes StateHasChanged through the renderer's dispatcher. The handler is
      // attached before InitAsync, so changes made during initialisation also trigger a render.
      ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
      await ViewModel.InitAsync();
    }

    private Task OnToolbarClickAsync() 
    {
      // A new export service wraps the current grid reference on each click.
      return ViewModel.ExportToExcelAsync(new SfGridExcelExportService<GlossaryTermModel>(tableGrid));
    }


    public void Dispose()
    {
      GC.SuppressFinalize(this);
      ViewModel.Dispose();
    }
  }
}
