/*
 * Backs the login page: the constructor reads configuration to decide which login options are
 * offered, and InitAsync loads the server's auth settings and the page's returnUrl query value.
 * Form login, SAML/WS-Federation login via GoToWsFederation and Okta are each switched on
 * independently. Login sends the bound LoginModel and the returnUrl captured by InitAsync to the
 * authentication service, so InitAsync should run first. Every property setter goes through the
 * base class's SetValue.
 */
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Model.Auth;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Syncfusion.Blazor.Inputs;
using System.Web;

namespace Comet.Security.Login;

public class LoginViewModel : ViewModelBase
{
    public Dictionary<string, object> SubmitAttributes = new() { { "type", "submit" } };

    private readonly IAuthenticationService authenticationService;
    private readonly INavigationUiService navigationUiService;
    private readonly ICometModalUiService cometModalUiService;
    private bool loginEnabled;
    private bool enableAzureAdLogin;
    private bool enableOktaLogin;
    private AuthModel loginModel;
    private bool showPassword;
    private InputType passwordInputType;
    private bool notificationMessageVisible;
    private string notificationMessage;
    private string returnUrl;

    public LoginViewModel(IAuthenticationService authenticationService, INavigationUiService navigationUiService, ICometModalUiService cometModalUiService, IConfiguration configuration)
    {
        this.authenticationService = authenticationService;
        this.navigationUiService = navigationUiService;
        this.cometModalUiService = cometModalUiService;
        this.LoginModel = new();

        // When the key is absent, form login stays enabled, because the default is true.
        this.LoginEnabled = configuration.GetValue("Comet:LoginEnabled", true);

        //Azure Ad Enabled
        string domain = configuration.GetValue("Saml:Wtrealm", string.Empty);
        string metaDataAddress = configuration.GetValue("Saml:Metadata", string.Empty);
        // Azure AD login needs both the realm and the metadata address to be non-blank; if either
        // one is missing, the option is off.
        this.enableAzureAdLogin = !string.IsNullOrWhiteSpace(domain) && !string.IsNullOrWhiteSpace(metaDataAddress);

        //Okta Enabled
        string oktaDomain = configuration.GetValue("Okta:Domain", string.Empty);
        // Okta needs only a non-blank domain to be offered.
        this.enableOktaLogin = !string.IsNullOrWhiteSpace(oktaDomain);
    }

    public AuthModel LoginModel
    {
        get => loginModel;
        set => this.SetValue(ref loginModel, value, true);
    }

    public bool EnableAzureAdLogin
    {
        get => enableAzureAdLogin;
        set => this.SetValue(ref enableAzureAdLogin, value);
    }
    
    public bool EnableOktaLogin
    {
        get => enableOktaLogin;
        set => this.SetValue(ref enableOktaLogin, value);
    }

    public bool LoginEnabled
    {
        get => loginEnabled;
        set => this.SetValue(ref loginEnabled, value);
    }

    public bool ShowPassword 
    {
        get => showPassword;
        set => this.SetValue(ref showPassword, value);
    }

    public InputType PasswordInputType 
    {
        get => passwordInputType;
        set => this.SetValue(ref passwordInputType, value);
    }

    public bool NotificationMessageVisible 
    {
        get => notificationMessageVisible;
        set => this.SetValue(ref notificationMessageVisible, value);
    }

    public string NotificationMessage 
    {
        get => notificationMessage; 
        set => this.SetValue(ref notificationMessage, value);
    }

    public async Task InitAsync()
    {
        // A null settings result becomes an empty AuthSettingsModel, so the reads below cannot hit
        // a null reference.
        var settings = await this.authenticationService.GetSettings() ?? new AuthSettingsModel();

        this.NotificationMessage = settings.LoginNotificationMessage;
        // The banner shows only for a non-blank message, so whitespace-only text keeps it hidden.
        this.NotificationMessageVisible = !string.IsNullOrWhiteSpace(settings.LoginNotificationMessage);
        // ShowPassword is still false here unless it was set earlier, so the field starts masked.
        this.PasswordInputType = this.ShowPassword ? InputType.Text : InputType.Password;

        var hasReturnUrl = this.navigationUiService.TryGetQueryValue("returnUrl", out var returnUrlValue);
        // The query value is URL-decoded before it is stored, so "%2Fhome" becomes "/home". With
        // no returnUrl parameter, null is passed to UrlDecode, which returns null.
        this.returnUrl = HttpUtility.UrlDecode(hasReturnUrl ? returnUrlValue : null);
    }

    public async Task Login()
    {
        // returnUrl stays null if InitAsync has not run.
        await this.authenticationService.Login(this.LoginModel, this.returnUrl);
    }
    
    public async Task ShowRequestPasswordResetModal()
    {
        await this.cometModalUiService.ShowResetPasswordModal();
    }

    public void ToggleShowPassword()
    {
        this.ShowPassword = !this.ShowPassword;
        // Both properties are set so that views bound to either one are notified.
        this.PasswordInputType = this.ShowPassword ? InputType.Text : InputType.Password;
    }
    
    public void GoToWsFederation()
    {
        // The path is fixed, and no returnUrl is forwarded to it.
        this.navigationUiService.NavigateToPage($"/WsFederation/Login", true);
    }
}
