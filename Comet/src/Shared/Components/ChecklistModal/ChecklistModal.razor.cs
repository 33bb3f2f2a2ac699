/*
 * Parameters for a modal dialog that shows a checklist of strings with a default message.
 */
namespace Comet.Shared.Components.ChecklistModal;

using System.Collections.Generic;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;

public partial class ChecklistModal
{
#pragma warning disable 8618
    /// <summary>
    /// These values come in as parameters, so the non-null warning for leaving them unset is turned
    /// off.
    /// </summary>
    [Parameter] public List<string> CheckList { get; set; }
    [Parameter] public string DefaultMessage { get; set; }
    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }
#pragma warning restore 8618
}
