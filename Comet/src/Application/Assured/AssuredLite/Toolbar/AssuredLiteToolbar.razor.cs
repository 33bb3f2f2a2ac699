/*
 * Draws the Assured Lite investigation toolbar: the title with an optional edit icon, the
 * investigator count, an optional expert extensions sidebar toggle and a dropdown of investigation
 * actions. Nothing is drawn until the view model reports InvestigationLoaded. Clicks and menu
 * selections are passed to view model methods. OnInitialized wires property changes to rerenders
 * before calling the synchronous Init.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.SplitButtons;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.Assured.AssuredLite.Toolbar;

[Layout(typeof(MainLayout))]
public class AssuredLiteToolbar : ComponentBase
{
    /// <summary>
    /// A valueless attribute placed on each element written here so the rules from this component's
    /// scoped stylesheet apply; the Syncfusion components do not receive it.
    /// </summary>
    private const string ScopeAttribute = "b-77742uyx9s";

    [Inject] private AssuredLiteToolbarViewModel ViewModel { get; set; } = null!;
    
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The toolbar is rendered only once the investigation has loaded; before that the
        // component produces no markup.
        if (ViewModel.InvestigationLoaded)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "col-12 assured-lite-investigation-toolbar");
            __builder.AddAttribute(2, ScopeAttribute);

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "col-8 investigation-title-container");
            __builder.AddAttribute(5, ScopeAttribute);

            __builder.OpenElement(6, "span");
            __builder.AddAttribute(7, "class", "title-text");
            __builder.AddAttribute(8, ScopeAttribute);
            __builder.AddContent(9, ViewModel.InvestigationTitle);
            __builder.CloseElement();

            // The pen icon appears only in edit mode, and clicking it opens the edit investigation
            // modal.
            if (ViewModel.IsEdit)
            {
                __builder.OpenElement(10, "span");
                __builder.AddAttribute(11, "class", "far fa-pen primary-text mr-auto");
                __builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowEditInvestigationModal));
                __builder.AddAttribute(13, ScopeAttribute);
                __builder.CloseElement();
            }

            __builder.CloseElement();

            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "col-4 menu-items");
            __builder.AddAttribute(16, ScopeAttribute);

            __builder.OpenElement(17, "span");
            __builder.AddAttribute(18, "class", "pr-3 ml-auto");
            __builder.AddAttribute(19, ScopeAttribute);

            __builder.OpenElement(20, "span");
            __builder.AddAttribute(21, "class", "far fa-user-friends m-auto pr-2");
            __builder.AddAttribute(22, ScopeAttribute);
            __builder.CloseElement();

            // The count, a space and the localised label are three separate text nodes, for
            // example 3, a space, then the investigators resource text.
            __builder.AddContent(23, ViewModel.InvestigatorsCount);
            __builder.AddContent(24, " ");
            __builder.AddContent(25, InvestigationResources.investigators);
            __builder.CloseElement();

            // The expert extensions button is shown only when the view model allows it, and
            // clicking it toggles the sidebar.
            if (ViewModel.ShowEeSidebarToggleButton)
            {
                __builder.OpenComponent<SfButton>(26);
                __builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ToggleEeSidebar));
                __builder.AddComponentParameter(28, "CssClass", "e-outline primary-link mr-3");
                __builder.AddComponentParameter(29, "Content", InvestigationResources.ExpertExtensions);
                __builder.CloseComponent();
            }

            __builder.OpenComponent<SfDropDownButton>(30);
            __builder.AddComponentParameter(31, "Content", InvestigationResources.InvestigationName);
            __builder.AddComponentParameter(32, "CssClass", "e-outline");
            __builder.AddComponentParameter(33, "id", "investigationdropdown");
            // ChildContent carries both the event hookup and the menu items, with
            // DropDownButtonEvents registering ItemSelected for this button.
            __builder.AddAttribute(34, "ChildContent", (RenderFragment)(dropDown =>
            {
                dropDown.OpenComponent<DropDownButtonEvents>(35);
                // Every item selection goes to SelectDialog with MenuEventArgs whose item carries
                // the Id set below, so changing an Id changes what SelectDialog receives.
                dropDown.AddComponentParameter(36, "ItemSelected", EventCallback.Factory.Create<MenuEventArgs>(this, ViewModel.SelectDialog));
                dropDown.CloseComponent();

                dropDown.OpenComponent<DropDownMenuItems>(37);
                dropDown.AddAttribute(38, "ChildContent", (RenderFragment)(items =>
                {
                    items.OpenComponent<DropDownMenuItem>(39);
                    items.AddComponentParameter(40, "Id", "attachments");
                    items.AddComponentParameter(41, "Text", InvestigationResources.ViewAttachments);
                    items.CloseComponent();

                    items.OpenComponent<DropDownMenuItem>(42);
                    items.AddComponentParameter(43, "Id", "investigators");
                    items.AddComponentParameter(44, "Text", InvestigationResources.ViewInvestigators);
                    items.CloseComponent();

                    items.OpenComponent<DropDownMenuItem>(45);
                    items.AddComponentParameter(46, "Id", "chatbox");
                    items.AddComponentParameter(47, "Text", InvestigationResources.ViewChatbox);
                    items.CloseComponent();

                    items.OpenComponent<DropDownMenuItem>(48);
                    items.AddComponentParameter(49, "Id", "report");
                    items.AddComponentParameter(50, "Text", InvestigationResources.DownloadReport);
                    items.CloseComponent();

                    items.OpenComponent<DropDownMenuItem>(51);
                    items.AddComponentParameter(52, "Id", "audit");
                    items.AddComponentParameter(53, "Text", InvestigationResources.ViewAuditLog);
                    items.CloseComponent();

                    // The delete entry is added only for system admins; IsSystemAdmin is called on
                    // each render, so its result is not cached here.
                    if (ViewModel.IsSystemAdmin())
                    {
                        items.OpenComponent<DropDownMenuItem>(54);
                        items.AddComponentParameter(55, "Id", "delete");
                        // The entry is disabled while the investigation is closed, and its text
                        // comes from DeleteButtonText.
                        items.AddComponentParameter(56, "Disabled", ViewModel.IsClosed);
                        items.AddComponentParameter(57, "Text", ViewModel.DeleteButtonText);
                        items.CloseComponent();
                    }
                }));
                dropDown.CloseComponent();
            }));
            __builder.CloseComponent();

            // Closes the menu items column and then the outer toolbar container.
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }

    protected override void OnInitialized()
    {
        // Rerenders on any property change through InvokeAsync; the handler is attached before
        // Init, so changes raised during Init are already picked up.
        ViewModel.PropertyChanged += async (_, _) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        
        ViewModel.Init();
        
        base.OnInitialized();
    }
}
