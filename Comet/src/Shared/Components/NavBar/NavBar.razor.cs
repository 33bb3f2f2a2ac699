/*
 * Renders the top navigation header by building the render tree by hand from an injected
 * NavBarViewModel. The header holds a module-switcher dropdown whose entries are live links or
 * greyed text depending on feature flags and permissions, plus the module name, a sandbox banner,
 * an optional culture picker, a release-notification bell and the user profile component. Every
 * displayed value is read from the view model at render time, and the component re-renders
 * whenever the view model raises PropertyChanged. Picking a new culture saves it, passes it to
 * JavaScript and reloads the page.
 */
using Comet.Resources.NavBar;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.SplitButtons;
using System.Globalization;
using CultureInfoModel = Comet.Model.CultureInfo.CultureInfoModel;

namespace Comet.Shared.Components.NavBar
{
    public class NavBar : ComponentBase
    {
        /// <summary>
        /// Bare attribute added to every element, including inside raw markup strings, so that
        /// style rules selecting on it match this component's elements. Any new element needs it
        /// too, or those styles will not reach it.
        /// </summary>
        private const string ScopeAttribute = "b-g740f8ggpq";

        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private NavBarViewModel ViewModel { get; set; }
        [Inject] private IJSRuntime JS { get; set; }

        /// <summary>
        /// Lays out three sibling blocks inside the header: the module menu button with the logo
        /// and module name, a middle block for the sandbox banner, and a right-hand panel with the
        /// language selector, notifications and profile. Sequence numbers are fixed per call site
        /// so the diffing algorithm can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "header");
            builder.AddAttribute(1, "class", "comet-nav-bar");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "nav-bar-items");
            builder.AddAttribute(5, ScopeAttribute);
            builder.OpenComponent<SfDropDownButton>(6);
            builder.AddComponentParameter(7, "CssClass", "e-caret-hide btn");
            builder.AddComponentParameter(8, "IconCss", "fas dots-nine");
            builder.AddComponentParameter(9, "id", "headerdropdown");
            // The popup is a separate fragment, so BuildModuleMenu's sequence numbers start again
            // at 0 without colliding with these.
            builder.AddAttribute(10, "PopupContent", (RenderFragment)BuildModuleMenu);
            builder.CloseComponent();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "module-image-container");
            builder.AddAttribute(13, ScopeAttribute);
            builder.AddMarkupContent(14, $"<img src=\"_content/Comet.Application/images/logomark.png\" class=\"comet-logo\" {ScopeAttribute}>");
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "module-name");
            builder.AddAttribute(17, ScopeAttribute);
            // AddContent HTML-encodes the text, so a module name containing markup characters
            // shows as plain text.
            builder.AddContent(18, ViewModel.ModuleName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The wrapper div is emitted whether or not the banner is shown; only its content
            // toggles.
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, ScopeAttribute);
            if (ViewModel.IsSandbox)
            {
                builder.AddMarkupContent(21, $"<span class=\"sandbox-environment\" {ScopeAttribute}>This is a Sandbox Environment</span>");
            }
            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "nav-panel-container");
            builder.AddAttribute(24, ScopeAttribute);
            if (ViewModel.IsLanguageSelectorEnabled)
            {
                // The region gives the helper its own sequence-number scope, so its numbers
                // restarting at 0 do not clash with the numbers used here.
                builder.OpenRegion(25);
                BuildLanguageSelector(builder);
                builder.CloseRegion();
            }
            builder.OpenRegion(26);
            BuildNotifications(builder);
            builder.CloseRegion();
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "profile-container");
            builder.AddAttribute(29, ScopeAttribute);
            builder.OpenComponent<Comet.Security.UserProfile.UserProfile>(30);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Emits one entry per module in fixed order, each in its own region numbered 0 to 7 so the
        /// entries diff independently. Safety Signals and Supply Chain depend only on their feature
        /// flag, and Administration only on the admin permission; the rest need both the flag and
        /// the permission.
        /// </summary>
        private void BuildModuleMenu(RenderTreeBuilder builder)
        {
            AddModuleLink(builder, 0,
                ViewModel.IsIncidentManagementEnabled && ViewModel.HasIncidentManagerPermission,
                ViewModel.IncidentManagementUrl, "far fa-folder-open icon",
                NavBarLocalization.IncidentManagement, "Incident Management");
            AddModuleLink(builder, 1,
                ViewModel.IsInvestigateEnabled && ViewModel.HasInvestigatePermission,
                ViewModel.InvestigateUrl, "far fa-file-search icon",
                NavBarLocalization.Investigate, NavBarLocalization.Investigate);
            AddModuleLink(builder, 2,
                ViewModel.IsAssuredEnabled && ViewModel.HasAssuredPermission,
                ViewModel.AssuredUrl, "far fa-clipboard-list icon",
                NavBarLocalization.Assured, NavBarLocalization.Assured);
            AddModuleLink(builder, 3,
                ViewModel.IsActionTrackerEnabled && ViewModel.HasActionTrackerPermission,
                ViewModel.ActionTrackerUrl, "far fa-location icon",
                NavBarLocalization.ActionTracker, NavBarLocalization.ActionTracker);
            AddModuleLink(builder, 4,
                ViewModel.IsExpertExtensionsEnabled && ViewModel.HasExpertExtensionsPermission,
                ViewModel.ExpertExtensionsUrl, "far fa-question-circle icon",
                "Expert Extensions", "Expert Extensions");
            AddModuleLink(builder, 5,
                ViewModel.IsSafetySignalsEnabled,
                ViewModel.SafetySignalsUrl, "far fa-broadcast-tower icon",
                NavBarLocalization.SafetySignals, NavBarLocalization.SafetySignals);
            AddModuleLink(builder, 6,
                ViewModel.IsSupplyChainEnabled,
                ViewModel.SupplyChainUrl, "far fa-dolly icon",
                NavBarLocalization.SupplyChain, NavBarLocalization.SupplyChain);
            AddModuleLink(builder, 7,
                ViewModel.HasAdminPermission,
                ViewModel.AdministrationUrl, "far fa-cog icon",
                "Administration", "Administration");
        }

        /// <summary>
        /// Shows a NavLink that opens url in a new tab when isAvailable is true; otherwise a
        /// paragraph with the "disabled" class that shows disabledText with the same icon and has
        /// no link. The icon class goes into raw markup, while text and disabledText go through
        /// AddContent and are encoded.
        /// </summary>
        private static void AddModuleLink(RenderTreeBuilder builder, int region, bool isAvailable, string url, string iconCss, string text, string disabledText)
        {
            builder.OpenRegion(region);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "left-align");
            builder.AddAttribute(2, ScopeAttribute);
            if (isAvailable)
            {
                builder.OpenComponent<NavLink>(3);
                builder.AddComponentParameter(4, "class", "link");
                builder.AddComponentParameter(5, "target", "_blank");
                builder.AddComponentParameter(6, "href", url);
                // The child fragment runs on its own builder, but its sequence numbers continue
                // from the outer ones and remain unique within this method.
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddMarkupContent(8, $"<i class=\"{iconCss}\" {ScopeAttribute}></i>");
                    content.AddContent(9, text);
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(10, "p");
                builder.AddAttribute(11, "class", "disabled");
                builder.AddAttribute(12, ScopeAttribute);
                builder.AddMarkupContent(13, $"<i class=\"{iconCss}\" {ScopeAttribute}></i>");
                builder.AddContent(14, disabledText);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Binds a dropdown of CultureInfoModel items to ViewModel.UserCulture and routes user
        /// changes to OnUserCultureChanged. Each list item and the selected value both show a flag
        /// and a display name.
        /// </summary>
        private void BuildLanguageSelector(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "language-selection");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenComponent<SfDropDownList<string, CultureInfoModel>>(3);
            builder.AddComponentParameter(4, "Value", ViewModel.UserCulture);
            builder.AddComponentParameter(5, "DataSource", ViewModel.SupportedCultures);
            // Creating the callback with this as receiver makes the component re-render after the
            // handler completes.
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, new Func<string, Task>(OnUserCultureChanged)));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(settings =>
            {
                settings.OpenComponent<DropDownListFieldSettings>(8);
                // Each item's Name becomes the bound value and its DisplayName the text.
                // ViewModel.UserCulture must equal some item's Name for a selection to show.
                settings.AddComponentParameter(9, "Value", "Name");
                settings.AddComponentParameter(10, "Text", "DisplayName");
                settings.CloseComponent();
                settings.OpenComponent<DropDownListTemplates<CultureInfoModel>>(11);
                settings.AddAttribute(12, "ItemTemplate", (RenderFragment<CultureInfoModel>)(culture => item =>
                {
                    AddCultureLabel(item, 13, culture);
                }));
                // The selected value reuses the item label, wrapped in a culture-dropdown div; the
                // two templates call AddCultureLabel with regions 13 and 18.
                settings.AddAttribute(14, "ValueTemplate", (RenderFragment<CultureInfoModel>)(culture => value =>
                {
                    value.OpenElement(15, "div");
                    value.AddAttribute(16, "class", "culture-dropdown");
                    value.AddAttribute(17, ScopeAttribute);
                    AddCultureLabel(value, 18, culture);
                    value.CloseElement();
                }));
                settings.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private static void AddCultureLabel(RenderTreeBuilder builder, int region, CultureInfoModel culture)
        {
            builder.OpenRegion(region);
            builder.OpenElement(0, "span");
            // The flag class is built from culture.Flag; for example, Flag "gb" gives "fi fi-gb
            // fis flag".
            builder.AddAttribute(1, "class", "fi fi-" + culture.Flag + " fis flag");
            builder.AddAttribute(2, ScopeAttribute);
            builder.CloseElement();
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, ScopeAttribute);
            builder.AddContent(5, culture.DisplayName);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps a dropdown button that is disabled while ViewModel.IsDisabled is true. Its face
        /// shows a bell plus a span whose class comes from ViewModel.IconStatus, and its popup is
        /// built by BuildReleaseNotification.
        /// </summary>
        private void BuildNotifications(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "notification-icon");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenComponent<SfDropDownButton>(3);
            builder.AddComponentParameter(4, "Disabled", ViewModel.IsDisabled);
            builder.AddComponentParameter(5, "CssClass", "e-caret-hide");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(icon =>
            {
                icon.OpenElement(7, "div");
                icon.AddAttribute(8, "class", "icon-container");
                icon.AddAttribute(9, ScopeAttribute);
                icon.AddMarkupContent(10, $"<span class=\"fa fa-bell\" {ScopeAttribute}></span>");
                icon.OpenElement(11, "span");
                icon.AddAttribute(12, "class", ViewModel.IconStatus);
                icon.AddAttribute(13, ScopeAttribute);
                icon.CloseElement();
                icon.CloseElement();
            }));
            builder.AddAttribute(14, "PopupContent", (RenderFragment)BuildReleaseNotification);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// When IsViewed is false, shows ReleaseNotification in a card with a primary View button
        /// that asks the view model to show the summary release note modal. Otherwise it shows the
        /// same text under the no-notification class with no button. The branches use different
        /// sequence numbers, so switching between them replaces the card instead of patching it.
        /// </summary>
        private void BuildReleaseNotification(RenderTreeBuilder builder)
        {
            if (!ViewModel.IsViewed)
            {
                builder.OpenComponent<SfCard>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenElement(2, "span");
                    card.AddAttribute(3, "class", "release-view-notification");
                    card.AddAttribute(4, ScopeAttribute);
                    card.OpenComponent<CardContent>(5);
                    card.AddComponentParameter(6, "Content", ViewModel.ReleaseNotification);
                    card.CloseComponent();
                    card.OpenComponent<SfButton>(7);
                    // The button is disabled under the same IsDisabled flag as the bell.
                    card.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowSummaryReleaseNoteModalAsync()));
                    card.AddComponentParameter(9, "IsPrimary", true);
                    card.AddComponentParameter(10, "Disabled", ViewModel.IsDisabled);
                    card.AddAttribute(11, "ChildContent", (RenderFragment)(label => label.AddContent(12, "View")));
                    card.CloseComponent();
                    card.CloseElement();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<SfCard>(13);
                builder.AddAttribute(14, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenElement(15, "span");
                    card.AddAttribute(16, "class", "no-notification");
                    card.AddAttribute(17, ScopeAttribute);
                    card.OpenComponent<CardContent>(18);
                    card.AddComponentParameter(19, "Content", ViewModel.ReleaseNotification);
                    card.CloseComponent();
                    card.CloseElement();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The handler is attached before InitAsync runs, so property changes raised during
        /// initialisation already trigger a re-render.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync moves StateHasChanged onto the renderer's synchronization context,
            // because the view model may raise the event from another thread.
            ViewModel.PropertyChanged += async (s, e) => await InvokeAsync(StateHasChanged);

            await ViewModel.InitAsync();
        }

        /// <summary>
        /// Ignores a value equal to the current culture, so reselecting the same entry causes no
        /// reload.
        /// </summary>
        private async Task OnUserCultureChanged(string value)
        {
            if (ViewModel.UserCulture != value)
            {
                // new CultureInfo throws on an unknown or null name before anything is saved. The
                // defaults set here only apply to threads that have not set their own culture.
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(value);
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(value);
                // The choice is stored before the reload below, because the forced reload discards
                // all in-memory state.
                await ViewModel.SetUserCulture(value);
                await JS.InvokeVoidAsync("blazorCulture.set", value);
                // forceLoad true makes the browser fetch the current URI again, so the whole app
                // restarts under the new culture.
                Navigation.NavigateTo(Navigation.Uri, true);
            }
        }
    }
}
