using Syncfusion.Blazor.Navigations;

namespace Comet.Utility
{
    public static class SfUtility
    {
        /// <summary>
        /// Keeps the current tab when the tab strip was swiped; clicks still switch tabs.
        /// </summary>
        public static void DisableTabSwitchOnSwipe(SelectingEventArgs args)
        {
            if (args.IsSwiped)
            {
                args.Cancel = true;
            }
        }
    }
}
