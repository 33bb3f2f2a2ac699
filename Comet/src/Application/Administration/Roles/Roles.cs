/*
 * Renders the role administration page as a hand-written Blazor render tree driven by the injected
 * RolesViewModel. The toolbar holds a role drop-down and action buttons, and an accordion below it
 * holds one section per permission area. Each section lists the selected role's permission items
 * as tooltip-labelled checkboxes. The page renders nothing until the view model reports it has
 * loaded, and it re-renders whenever the view model raises PropertyChanged. Edits write straight
 * into the item's IsSet and call the view model's SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.Common;
using Comet.Helpers;
using Comet.Model.Models.Role;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Administration.Roles;

[HasUserAdminPermissions]
[Route("/admin/roles")]
[Layout(typeof(MainLayout))]
public class Roles : ComponentBase, IDisposable
{
    /// <summary>
    /// Added as a bare attribute to every element the component emits. The same literal is also
    /// written inside the raw markup strings, so changing it here means changing those strings too.
    /// </summary>
    private const string ScopeAttribute = "b-3uzie441es";

    [Inject] RolesViewModel ViewModel { get; set; }

    /// <summary>
    /// Template for one permission row. It is assigned only at the end of OnInitializedAsync, after
    /// InitAsync completes, and is invoked from each accordion section's content template.
    /// </summary>
    public RenderFragment<Comet.Helpers.FlagsModel.Item> PermissionItem;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Until the view model has loaded, the component emits an empty tree. This keeps the
        // drop-down and accordion from reading data that is not there yet.
        if (!ViewModel.HasLoaded)
        {
            return;
        }

        // Sequence numbers here and in the helpers are fixed per source position so the renderer's
        // diff can match frames between renders. Each helper owns a fixed numeric range, so new
        // frames must use unused numbers.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "user-permissions-toolbar");
        builder.AddAttribute(2, ScopeAttribute);
        BuildRoleSelector(builder);
        builder.AddMarkupContent(36, "\r\n        ");
        BuildActionButtons(builder);
        builder.CloseElement();

        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "content-scrolling-container user-permissions-container");
        builder.AddAttribute(73, ScopeAttribute);
        builder.OpenComponent<SfAccordion>(74);
        builder.AddAttribute(75, "ChildContent", (RenderFragment)(accordion =>
        {
            accordion.OpenComponent<AccordionItems>(76);
            // The accordion items are produced by BuildPermissionSections, one AccordionItem per
            // permission area.
            accordion.AddAttribute(77, "ChildContent", (RenderFragment)BuildPermissionSections);
            accordion.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildRoleSelector(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "role-dropdown-container");
        builder.AddAttribute(5, ScopeAttribute);
        builder.OpenComponent<SfDropDownList<Guid?, RoleModel>>(6);
        // A null value, when no role is selected, leaves the drop-down on its placeholder. Picking
        // a role goes through HandleRoleChanged rather than setting the value directly.
        builder.AddComponentParameter(7, "Value", (Guid?)ViewModel.SelectedRoleModel?.RoleId);
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, ViewModel.HandleRoleChanged));
        builder.AddComponentParameter(9, "DataSource", (IEnumerable<RoleModel>)ViewModel.UserRoles);
        builder.AddComponentParameter(10, "Placeholder", "Select a user role...");
        builder.AddComponentParameter(11, "CssClass", "role-admin-page-dropdown");
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(dropDown =>
        {
            dropDown.OpenComponent<DropDownListTemplates<RoleModel>>(13);
            dropDown.AddAttribute(14, "ItemTemplate", (RenderFragment<RoleModel>)RoleItem);
            dropDown.CloseComponent();
            dropDown.AddMarkupContent(28, "\r\n                ");
            // Maps the drop-down onto RoleModel, showing RoleName and using RoleId as the Guid?
            // value.
            dropDown.OpenComponent<DropDownListFieldSettings>(29);
            dropDown.AddComponentParameter(30, "Text", "RoleName");
            dropDown.AddComponentParameter(31, "Value", "RoleId");
            dropDown.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(32, "\r\n            ");
        builder.OpenElement(33, "span");
        // The icon next to the drop-down reflects the currently selected role and is re-evaluated
        // on every render.
        builder.AddAttribute(34, "class", ViewModel.GetIconCssForSelectedRole());
        builder.AddAttribute(35, ScopeAttribute);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Item template for each drop-down entry: an info icon whose tooltip is the role description,
    /// then the role name.
    /// </summary>
    private RenderFragment RoleItem(RoleModel role) => builder =>
    {
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "permission-row");
        builder.AddAttribute(17, ScopeAttribute);
        builder.OpenComponent<SfTooltip>(18);
        builder.AddComponentParameter(19, "Content", ViewModel.GetRoleDescription(role));
        builder.AddAttribute(20, "ChildContent", InfoIcon(21));
        builder.CloseComponent();
        builder.AddMarkupContent(22, "\r\n                            ");
        builder.OpenElement(23, "span");
        builder.AddAttribute(24, "style", "padding-right: 1rem;");
        builder.AddAttribute(25, ScopeAttribute);
        builder.AddContent(26, role.RoleName);
        builder.CloseElement();
        builder.AddMarkupContent(27, "\r\n                            <span class=\"ViewModel.GetIconCss(context)\" aria-hidden=\"true\" b-3uzie441es></span>");
        builder.CloseElement();
    };

    /// <summary>
    /// Takes the sequence number from the caller so the same icon markup can sit inside different
    /// templates without clashing with their numbering.
    /// </summary>
    private static RenderFragment InfoIcon(int sequence) => builder =>
        builder.AddMarkupContent(sequence, "<i class=\"fas fa-info-circle info-icon mr-2\" b-3uzie441es></i>");

    private void BuildActionButtons(RenderTreeBuilder builder)
    {
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "action-buttons");
        builder.AddAttribute(39, ScopeAttribute);
        // The four buttons start eight apart (40, 48, 56, 64). Each button uses its start plus 0
        // to 6, and the gaps at 47, 55 and 63 hold the whitespace markup between them.
        AddActionButton(builder, 40, "Create Role", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowCreateModal));
        builder.AddMarkupContent(47, "\r\n            ");
        AddActionButton(builder, 48, "Clone Role", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowCloneModal));
        builder.AddMarkupContent(55, "\r\n            ");
        AddActionButton(builder, 56, "Merge Roles", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowMergeModal));
        builder.AddMarkupContent(63, "\r\n            ");
        // Only the delete button passes a disabled state, taken from the view model's
        // DeleteDisabled.
        AddActionButton(builder, 64, "Delete Role", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.DeleteRole), ViewModel.DeleteDisabled);
        builder.CloseElement();
    }

    /// <summary>
    /// Emits one primary SfButton using sequence through sequence + 6. When disabled is null, the
    /// Disabled parameter is omitted and slot sequence + 4 is left unused. For example, Create Role
    /// at 40 uses 40 to 43, then 45 and 46.
    /// </summary>
    private static void AddActionButton(RenderTreeBuilder builder, int sequence, string text, EventCallback<MouseEventArgs> onClick, bool? disabled = null)
    {
        builder.OpenComponent<SfButton>(sequence);
        builder.AddComponentParameter(sequence + 1, "CssClass", "mr-1");
        builder.AddComponentParameter(sequence + 2, "IsPrimary", true);
        builder.AddComponentParameter(sequence + 3, "OnClick", onClick);
        if (disabled.HasValue)
        {
            builder.AddComponentParameter(sequence + 4, "Disabled", disabled.Value);
        }
        builder.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 6, text)));
        builder.CloseComponent();
    }

    private void BuildPermissionSections(RenderTreeBuilder builder)
    {
        // Sections start 13 apart because each one uses its start plus 0 to 11, plus one
        // whitespace frame. Investigate at 80 uses 80 to 91, and its separator is 92. The last
        // argument hides specific flag values; sections without a filter show every item.
        AddPermissionSection(builder, 80, "Investigate",
            ViewModel.InvestigateEnabled, ViewModel.InvestigateExpanded,
            value => ViewModel.InvestigateExpanded = value,
            () => ViewModel.SelectedRoleModel.InvestigatePermissions.Items,
            item => item.Value != 8192 && item.Value != 512 && item.Value != 256);
        builder.AddMarkupContent(92, "\r\n                ");
        AddPermissionSection(builder, 93, "Assured",
            ViewModel.AssuredEnabled, ViewModel.AssuredExpanded,
            value => ViewModel.AssuredExpanded = value,
            () => ViewModel.SelectedRoleModel.AssuredPermissions.Items,
            item => item.Value != 512 && item.Value != 32 && item.Value != 16);
        builder.AddMarkupContent(105, "\r\n                ");
        AddPermissionSection(builder, 106, "Action Tracker",
            ViewModel.ActionTrackerEnabled, ViewModel.ActionTrackerExpanded,
            value => ViewModel.ActionTrackerExpanded = value,
            () => ViewModel.SelectedRoleModel.ActionTrackerPermissions.Items);
        builder.AddMarkupContent(118, "\r\n                ");
        AddPermissionSection(builder, 119, "Incident Management",
            ViewModel.IncidentManagementEnabled, ViewModel.IncidentManagementExpanded,
            value => ViewModel.IncidentManagementExpanded = value,
            () => ViewModel.SelectedRoleModel.IncidentManagementPermissions.Items,
            item => item.Value != 32);
        builder.AddMarkupContent(131, "\r\n                ");
        AddPermissionSection(builder, 132, "Expert Extensions",
            ViewModel.ExpertExtensionsEnabled, ViewModel.ExpertExtensionsExpanded,
            value => ViewModel.ExpertExtensionsExpanded = value,
            () => ViewModel.SelectedRoleModel.ExpertExtensionPermissions.Items);
    }

    /// <summary>
    /// Builds one accordion item. The section is disabled when its area is not enabled, and the
    /// expanded state is read from and written back to the view model. Permissions are passed as a
    /// function so the list is only read inside the content template, after the null check on
    /// SelectedRoleModel.
    /// </summary>
    private void AddPermissionSection(RenderTreeBuilder builder, int sequence, string header,
        bool enabled, bool expanded, Action<bool> setExpanded,
        Func<IEnumerable<Comet.Helpers.FlagsModel.Item>> permissions,
        Func<Comet.Helpers.FlagsModel.Item, bool> isShown = null)
    {
        builder.OpenComponent<AccordionItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "CssClass", "accordion-background");
        builder.AddComponentParameter(sequence + 2, "Disabled", !enabled);
        builder.AddComponentParameter(sequence + 3, "Expanded", expanded);
        builder.AddComponentParameter(sequence + 4, "ExpandedChanged", EventCallback.Factory.Create(this, setExpanded));
        builder.AddAttribute(sequence + 5, "HeaderTemplate", (RenderFragment)(headerBuilder =>
            headerBuilder.AddMarkupContent(sequence + 6, $"<div {ScopeAttribute}>{header}</div>")));
        builder.AddAttribute(sequence + 7, "ContentTemplate", (RenderFragment)(content =>
        {
            content.OpenElement(sequence + 8, "div");
            content.AddAttribute(sequence + 9, "class", "permissions-card");
            content.AddAttribute(sequence + 10, ScopeAttribute);
            // With no role selected, the card renders empty. This also stops the permission
            // lambdas and the PermissionItem template from dereferencing a null SelectedRoleModel.
            if (ViewModel.SelectedRoleModel != null)
            {
                foreach (var permission in permissions())
                {
                    if (isShown == null || isShown(permission))
                    {
                        // Every item in the loop is added at the same sequence number, sequence +
                        // 11.
                        content.AddContent(sequence + 11, PermissionItem(permission));
                    }
                }
            }
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // The view model can change outside the render cycle, so InvokeAsync moves StateHasChanged
        // back onto the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        await ViewModel.InitAsync();

        // Each row captures its own item. The checkbox's Checked, CheckedChanged and
        // CheckedExpression parameters bind it two ways to that item's IsSet, so toggling the box
        // mutates the selected role's model in place.
        PermissionItem = granularPermission => builder =>
        {
            builder.OpenElement(150, "div");
            builder.AddAttribute(151, "class", "permission-row");
            builder.AddAttribute(152, ScopeAttribute);
            builder.OpenComponent<SfTooltip>(153);
            builder.AddComponentParameter(154, "Content", granularPermission.Description);
            builder.AddAttribute(155, "ChildContent", InfoIcon(156));
            builder.CloseComponent();
            builder.AddMarkupContent(157, "\r\n                ");
            builder.OpenComponent<SfCheckBox<bool>>(158);
            // Each change also raises the checkbox's onchange, which calls the view model's
            // SaveChanges.
            builder.AddComponentParameter(159, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ViewModel.SaveChanges));
            builder.AddComponentParameter(160, "Label", granularPermission.Name);
            // Editing is blocked for roles the model marks as not editable. The rows still show so
            // the current flags remain visible.
            builder.AddComponentParameter(161, "Disabled", !ViewModel.SelectedRoleModel.IsEditable);
            builder.AddComponentParameter(162, "CssClass", "permission-checkbox");
            builder.AddComponentParameter(163, "Checked", granularPermission.IsSet);
            builder.AddComponentParameter(164, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => granularPermission.IsSet = value));
            builder.AddComponentParameter(165, "CheckedExpression", (Expression<Func<bool>>)(() => granularPermission.IsSet));
            builder.CloseComponent();
            builder.CloseElement();
        };
    }

    public void Dispose()
    {
        // Disposing the page also disposes the injected view model. Null-conditional access covers
        // the case where it was never set.
        ViewModel?.Dispose();
    }
}
