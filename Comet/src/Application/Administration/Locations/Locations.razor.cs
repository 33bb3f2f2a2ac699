/*
 * Renders the location administration page at /admin/locations. Only users with the
 * manage-locations permission can open it. The page is a card with a row of header action buttons
 * above a single-select location tree. All state and behaviour live in the injected view model.
 * Each button's enabled state is read from view model flags, each click goes to a view model
 * handler, and tree selections go to SetSelectedLocation. On initialization the page subscribes to
 * the view model's PropertyChanged to re-render and then awaits InitAsync. The card stays empty
 * until LocationsLoaded is true.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;

namespace Comet.Application.Administration.Locations
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    [Route("/admin/locations")]
    [Layout(typeof(Shared.AdminLayout))]
    [HasPermission(InvestigatePermissions.ManageLocations)]
    public class Locations : ComponentBase
    {
        /// <summary>
        /// The component keeps no state of its own. Every value rendered below is read from this
        /// instance on each render.
        /// </summary>
        [Inject]
        private LocationsViewModel ViewModel { get; set; }

        /// <summary>
        /// Each builder call carries a hard-coded sequence number that the renderer uses to match
        /// frames between renders. A new frame needs its own constant number, and existing numbers
        /// must not be reused or computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
            {
                // Before loading finishes the card renders with no content. A later
                // PropertyChanged re-render evaluates this check again.
                if (!ViewModel.LocationsLoaded)
                {
                    return;
                }

                card.OpenComponent<CardHeader>(2);
                card.AddComponentParameter(3, "Title", "Locations");
                card.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<SfButton>(5);
                    header.AddComponentParameter(6, "CssClass", "pull-right mr-1");
                    // Delete, Edit, Add Sub-Location and Change Location Parent all share the
                    // ButtonsActive flag.
                    header.AddComponentParameter(7, "Disabled", !ViewModel.ButtonsActive);
                    // Creating the callback with this as receiver makes the component re-render
                    // after the handler finishes, in addition to any PropertyChanged re-render.
                    header.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowDeleteDialogAsync));
                    header.AddComponentParameter(9, "IsPrimary", false);
                    header.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, "Delete Location")));
                    header.CloseComponent();
                    // Literal spaces between the buttons keep a visible gap between the inline
                    // elements.
                    header.AddMarkupContent(12, " ");

                    header.OpenComponent<SfButton>(13);
                    header.AddComponentParameter(14, "CssClass", "pull-right mr-1");
                    // Archiving has its own flag, and its label comes from
                    // ToggleArchiveButtonString, so both follow the view model on every render.
                    header.AddComponentParameter(15, "Disabled", !ViewModel.ArchivingEnabled);
                    header.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowArchivingModal));
                    header.AddComponentParameter(17, "IsPrimary", false);
                    header.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(19, ViewModel.ToggleArchiveButtonString)));
                    header.CloseComponent();
                    header.AddMarkupContent(20, " ");

                    header.OpenComponent<SfButton>(21);
                    header.AddComponentParameter(22, "CssClass", "pull-right mr-1");
                    header.AddComponentParameter(23, "Disabled", !ViewModel.ButtonsActive);
                    header.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowEditDialogAsync));
                    header.AddComponentParameter(25, "IsPrimary", true);
                    header.AddAttribute(26, "ChildContent", (RenderFragment)(content => content.AddContent(27, "Edit Location")));
                    header.CloseComponent();
                    header.AddMarkupContent(28, " ");

                    header.OpenComponent<SfButton>(29);
                    header.AddComponentParameter(30, "CssClass", "pull-right mr-1");
                    header.AddComponentParameter(31, "Disabled", !ViewModel.ButtonsActive);
                    header.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.AddSubLocationAsync));
                    header.AddComponentParameter(33, "IsPrimary", true);
                    header.AddAttribute(34, "ChildContent", (RenderFragment)(content => content.AddContent(35, "Add Sub-Location")));
                    header.CloseComponent();
                    header.AddMarkupContent(36, " ");

                    header.OpenComponent<SfButton>(37);
                    header.AddComponentParameter(38, "CssClass", "pull-right mr-1");
                    header.AddComponentParameter(39, "Disabled", !ViewModel.ButtonsActive);
                    header.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EditParentLocation));
                    header.AddComponentParameter(41, "IsPrimary", true);
                    header.AddAttribute(42, "ChildContent", (RenderFragment)(content => content.AddContent(43, "Change Location Parent")));
                    header.CloseComponent();
                    header.AddMarkupContent(44, " ");

                    // Create Location sets no Disabled parameter, so it is always clickable, even
                    // when nothing is selected.
                    header.OpenComponent<SfButton>(45);
                    header.AddComponentParameter(46, "CssClass", "pull-right mr-1");
                    header.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowAddDialogAsync));
                    header.AddComponentParameter(48, "IsPrimary", true);
                    header.AddAttribute(49, "ChildContent", (RenderFragment)(content => content.AddContent(50, "Create Location")));
                    header.CloseComponent();
                }));
                card.CloseComponent();
                card.AddMarkupContent(51, " ");

                card.OpenComponent<Shared.Components.Locations.LocationTree>(52);
                // The cast requires LocationTree to be a List<LocationTreeModel> at runtime. Any
                // other type throws InvalidCastException during rendering.
                card.AddComponentParameter(53, "Locations", (List<Model.Location.LocationTreeModel>)ViewModel.LocationTree);
                card.AddComponentParameter(54, "AllowMultiSelect", false);
                // Even with multi-select off, the tree reports its selection as a Guid array.
                // Wrapping the method in Action<Guid[]> selects the synchronous factory overload.
                card.AddComponentParameter(55, "SelectedLocationIdsChanged", EventCallback.Factory.Create<Guid[]>(this, new Action<Guid[]>(ViewModel.SetSelectedLocation)));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync so that changes raised during loading also
            // re-render. InvokeAsync runs StateHasChanged on the renderer's context, whichever
            // thread raised the event.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
                return;
            };

            // While this await is pending, the first render has already happened with
            // LocationsLoaded false. The page renders again when initialization completes.
            await ViewModel.InitAsync();

            return;
        }
    }
}
