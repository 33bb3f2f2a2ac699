/*
 * Sort direction for paged queries; Asc is the default value, 0.
 */
namespace Comet.Model.Models.Paging;

public enum OrderByDirection
{
    Asc,
    Desc
}
