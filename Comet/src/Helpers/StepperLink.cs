/*
 * Holds a route, its title and a disabled flag; links are enabled unless the constructor says
 * otherwise.
 */
namespace Comet.Helpers
{
    public class StepperLink
    {
        public StepperLink(string route, string title, bool disabled = false)
        {
            Route = route;
            Title = title;
            Disabled = disabled;
        }

        public string Route { get; set; }
        public string Title { get; set; }
        public bool Disabled { get; set; }
    }
}
