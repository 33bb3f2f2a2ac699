/*
 * Treats two cases as equal when their status description, case type, incident type and event time
 * match, ignoring ids and every other field. Two nulls are equal; a null and a non-null are not.
 */
using System.Diagnostics.CodeAnalysis;
using Comet.Common.Enums;

namespace Comet.Model.Models.Case;

public class CaseEqualityComparer : IEqualityComparer<CaseModel>
{
    public static readonly CaseEqualityComparer Default = new CaseEqualityComparer();

    public bool Equals(CaseModel x, CaseModel y)
    {
        if (x == null && y == null)
            return true;
        if (x == null || y == null)
            return false;

        return string.Equals(x.Status.GetDescription(), y.Status.GetDescription())
               && string.Equals(x.CaseType, y.CaseType)
               && string.Equals(x.IncidentType, y.IncidentType)
               && x.EventDateTime.Equals(y.EventDateTime);
    }

    public int GetHashCode([DisallowNull] CaseModel obj)
    {
        // Hashes the same four inputs as Equals, so equal cases share a hash. The event time is
        // hashed through its string form, and equal DateTime values produce the same string.
        return HashCode.Combine(
            obj.Status.GetDescription()?.GetHashCode() ?? 0,
            obj.CaseType?.GetHashCode() ?? 0,
            obj.IncidentType?.GetHashCode() ?? 0,
            obj.EventDateTime.ToString().GetHashCode());
    }
}
