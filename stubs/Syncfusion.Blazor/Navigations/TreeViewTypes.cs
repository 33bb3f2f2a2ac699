// Stands in for the Syncfusion Blazor tree view types of Syncfusion.Blazor.Navigations: the node details and the NodeChecked/NodeSelecting event args.
namespace Syncfusion.Blazor.Navigations
{
    public class NodeData
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public bool HasChildren { get; set; }
    }

    public class NodeCheckEventArgs
    {
        /// <summary>"check" or "uncheck".</summary>
        public string Action { get; set; }

        public NodeData NodeData { get; set; }
    }

    public class NodeSelectEventArgs
    {
        /// <summary>Set by a handler to keep the current node.</summary>
        public bool Cancel { get; set; }

        public NodeData NodeData { get; set; }
    }
}
