/*
 * Plain pair of a string key and an integer value, such as one category's count.
 */
namespace Comet.Model.Investigation
{
    public class DashboardCategoryModel
    {
        public string Key { get; set; }
        public int Value { get; set; }
    }
}
