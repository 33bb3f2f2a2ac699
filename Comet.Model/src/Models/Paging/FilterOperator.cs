/*
 * Comparison operators for paging filters, with explicit numbers so reordering members keeps each
 * value.
 */
namespace Comet.Model.Models.Paging;

public enum FilterOperator
{
    Contains = 0,
    Equal = 1,
    NotEqual = 2,
    StartsWith = 3,
    EndsWith = 4,
    GreaterThan = 5,
    GreaterThanOrEqual = 6,
    LessThan = 7,
    LessThanOrEqual = 8,
    IsIn = 9
}
