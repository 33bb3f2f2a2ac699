// Stands in for the Syncfusion Blazor DataResult (a page of rows and the total count).
using System.Collections;

namespace Syncfusion.Blazor.Data
{
    public class DataResult
    {
        public IEnumerable Result { get; set; }

        public int Count { get; set; }
    }
}
