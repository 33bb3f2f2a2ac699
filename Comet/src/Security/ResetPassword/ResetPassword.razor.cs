/*
 * Routable page that resets a password for the GUID in its URL. The ":guid" route constraint means
 * only a well-formed GUID reaches ResetPasswordId. Submit hands that id to the injected view
 * model, and showPassword drives the derived input type of the password field.
 */
using Comet.Resources.Security.ResetPassword;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Inputs;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace Comet.Security.ResetPassword;

[Route("/reset-password/{ResetPasswordId:guid}")]
[Layout(typeof(SecurityLayout))]
public partial class ResetPassword : ComponentBase
{
    [Parameter] public Guid ResetPasswordId { get; set; }
    [Inject] private ResetPasswordViewModel ViewModel { get; set; }

    private readonly Dictionary<string, object> submit = new() { { "type", "submit" } };
    private bool showPassword;
    /// <summary>
    /// This value is computed on each read, so flipping showPassword changes the field type on the
    /// next render without extra state.
    /// </summary>
    private InputType PasswordInputType => this.showPassword ? InputType.Text : InputType.Password;

    private async Task Submit()
    {
        await this.ViewModel.ResetPassword(this.ResetPasswordId);
    }
}
