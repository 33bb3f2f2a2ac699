/*
 * Compares investigation table rows by value instead of by reference, using the same six string
 * fields (Status, Type, Format, Category, UserName, LocationName) in both Equals and GetHashCode.
 * Keeping the two in step means rows that compare equal always hash alike, so the comparer can be
 * used for Distinct, GroupBy or hashed sets.
 */
using System.Diagnostics.CodeAnalysis;

namespace Comet.Model.Investigation;

public class InvestigationEqualityComparer : IEqualityComparer<InvestigationTableRowModel>
{
    /// <summary>
    /// Two nulls are equal and one null is unequal. Otherwise every field is compared with string
    /// ==, which is ordinal and case-sensitive, so "Open" and "open" differ.
    /// </summary>
    public bool Equals(InvestigationTableRowModel x, InvestigationTableRowModel y)
    {
        if (x == null && y == null)
        {
            return true;
        }
        else if (x == null || y == null)
        {
            return false;
        }
        else
        {
            return x.Status == y.Status &&
                   x.Type == y.Type &&
                   x.Format == y.Format &&
                   x.Category == y.Category &&
                   x.UserName == y.UserName &&
                   x.LocationName == y.LocationName;
        }
    }

    public int GetHashCode([DisallowNull] InvestigationTableRowModel obj)
    {
        // EqualityComparer<string>.Default hashes a null string to zero instead of throwing, so
        // rows with missing fields still hash.
        return HashCode.Combine(
            EqualityComparer<string>.Default.GetHashCode(obj.Status),
            EqualityComparer<string>.Default.GetHashCode(obj.Type),
            EqualityComparer<string>.Default.GetHashCode(obj.Format),
            EqualityComparer<string>.Default.GetHashCode(obj.Category),
            EqualityComparer<string>.Default.GetHashCode(obj.UserName),
            EqualityComparer<string>.Default.GetHashCode(obj.LocationName));
    }

    /// <summary>
    /// A shared instance that callers can pass without creating a new comparer.
    /// </summary>
    public static InvestigationEqualityComparer Default = new InvestigationEqualityComparer();

}
