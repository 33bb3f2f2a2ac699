/*
 * Binds a single notepad root-map row to its injected view model.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Application.CometLite.Notepad.RootMapRow
{
    public partial class NotepadRootMapRow
    {
        [Inject]
        private NotepadRootMapRowViewModel ViewModel { get; set; }
    }
}
