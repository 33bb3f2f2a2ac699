using System.Collections;
using System.Collections.Generic;

namespace Comet.DialogSystem
{
    /// <summary>
    /// The dialog component's parameters by name; each name must match a [Parameter] of the
    /// component.
    /// </summary>
    public class ModalDialogParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Add(string parameterName, object value)
        {
            parameters[parameterName] = value;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => parameters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
