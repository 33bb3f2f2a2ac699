/*
 * Gives a typed view over a string-to-string dictionary of settings. Each property reads and
 * writes one entry keyed by its own name, so stored pairs can be read as booleans, text, a date, a
 * weekday or a time zone id. Missing or unparseable entries fall back to false, empty text or null
 * rather than throwing. Each setter writes text in a form its getter reads back, except the time
 * zone setter, which first maps the given id onto an installed system zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static System.TimeZoneInfo;

namespace Comet.Model.Models.Setting
{
    /// <summary>
    /// Keys use the default case-sensitive comparer, so stored keys must match the property names
    /// exactly.
    /// </summary>
    public class SettingCollection : Dictionary<string, string>
    {
        public SettingCollection() : base()
        {
        }

        /// <summary>
        /// Copies the given pairs into the collection; as with any Dictionary, a duplicate key
        /// throws an ArgumentException.
        /// </summary>
        public SettingCollection(IEnumerable<KeyValuePair<string, string>> collection) : base(collection)
        {
        }

        public bool ThirdPartyCometFactorOptOut
        {
            get
            {
                // A missing entry reads as false.
                return GetBool(nameof(ThirdPartyCometFactorOptOut));
            }
            set
            {
                // bool.ToString writes "True" or "False", which matches the exact comparison in
                // GetBool; the other boolean properties follow the same pattern.
                this[nameof(ThirdPartyCometFactorOptOut)] = value.ToString();
            }
        }

        public bool MandatorySidTileReview
        {
            get
            {
                return GetBool(nameof(MandatorySidTileReview));
            }
            set
            {
                this[nameof(MandatorySidTileReview)] = value.ToString();
            }
        }

        public bool MandatoryCometFactorEvidenceReview
        {
            get
            {
                return GetBool(nameof(MandatoryCometFactorEvidenceReview));
            }
            set
            {
                this[nameof(MandatoryCometFactorEvidenceReview)] = value.ToString();
            }
        }

        public bool SystemAdminAccessToLp
        {
            get
            {
                return GetBool(nameof(SystemAdminAccessToLp));
            }
            set
            {
                this[nameof(SystemAdminAccessToLp)] = value.ToString();
            }
        }

        public bool CaseApproval
        {
            get
            {
                return GetBool(nameof(CaseApproval));
            }
            set
            {
                this[nameof(CaseApproval)] = value.ToString();
            }
        }

        public bool InvestigationApproval
        {
            get
            {
                return GetBool(nameof(InvestigationApproval));
            }
            set
            {
                this[nameof(InvestigationApproval)] = value.ToString();
            }
        }

        public bool InvestigationReview
        {
            get
            {
                return GetBool(nameof(InvestigationReview));
            }
            set
            {
                this[nameof(InvestigationReview)] = value.ToString();
            }
        }

        public bool MandatoryBarrierEvaluation
        {
            get
            {
                return GetBool(nameof(MandatoryBarrierEvaluation));
            }
            set
            {
                this[nameof(MandatoryBarrierEvaluation)] = value.ToString();
            }
        }

        public bool AddGroupUsers
        {
            get
            {
                return GetBool(nameof(AddGroupUsers));
            }
            set
            {
                this[nameof(AddGroupUsers)] = value.ToString();
            }
        }

        public bool UniqueAssignmentOfBarriersAndChanges
        {
            get
            {
                return GetBool(nameof(UniqueAssignmentOfBarriersAndChanges));
            }
            set
            {
                this[nameof(UniqueAssignmentOfBarriersAndChanges)] = value.ToString();
            }
        }

        public string LoginNotificationMessage
        {
            get
            {
                // A missing key reads as empty text, and the setter stores null as empty text.
                return TryGetValue(nameof(LoginNotificationMessage), out var value) ? value : string.Empty;
            }
            set
            {
                this[nameof(LoginNotificationMessage)] = value ?? string.Empty;
            }
        }

        public bool ActionNotificationsEnabled
        {
            get
            {
                return GetBool(nameof(ActionNotificationsEnabled));
            }
            set
            {
                this[nameof(ActionNotificationsEnabled)] = value.ToString();
            }
        }

        public DateTime? ActionNotificationScheduleTime
        {
            get
            {
                // Any text that DateTime.TryParse accepts is read. An empty or malformed entry
                // yields null.
                return TryGetValue(nameof(ActionNotificationScheduleTime), out var value) && DateTime.TryParse(value, out var date) ? date : default(DateTime?);
            }
            set
            {
                // Writes a fixed year-month-day layout with seven fractional-second digits. Null
                // is stored as empty text, which reads back as null.
                this[nameof(ActionNotificationScheduleTime)] = value?.ToString("yyyy-MM-dd HH:mm:ss.fffffff") ?? string.Empty;
            }
        }

        public DayOfWeek? ActionNotificationWeeklyScheduleDay
        {
            get
            {
                return TryGetValue(nameof(ActionNotificationWeeklyScheduleDay), out var value) && Enum.TryParse<DayOfWeek>(value, out var day) ? day : default(DayOfWeek?);
            }
            set
            {
                // Stores the weekday's number, so Monday is stored as "1". Enum.TryParse accepts
                // numeric text, so "1" reads back as Monday, and an empty entry reads as null.
                this[nameof(ActionNotificationWeeklyScheduleDay)] = value != null ? ((int)value).ToString() : string.Empty;
            }
        }

        public string? TimeZoneId
        {
            get
            {
                // Returns the stored text as it is, without checking it against the system zones.
                return TryGetValue(nameof(TimeZoneId), out var value) ? value : null;
            }
            set
            {
                // Stores the mapped id rather than the text it was given.
                this[nameof(TimeZoneId)] = MapTimeZoneId(value);
            }
        }

        private bool GetBool(string name)
        {
            string? value;
            // Only the exact text "True" counts. "true", "1" or a missing key all read as false.
            return TryGetValue(name, out value) && bool.TrueString == value;
        }

        private string MapTimeZoneId(string? timeZoneId)
        {
            // First looks for an installed zone whose Id equals the input exactly. Failing that,
            // it treats the input as an IANA id, converts it to a Windows id and looks again.
            var systemTimeZones = GetSystemTimeZones();
            var systemTz = systemTimeZones.FirstOrDefault(tz => tz.Id == timeZoneId);

            if (systemTz == null)
            {
                if (TryConvertIanaIdToWindowsId(timeZoneId, out var windowsId))
                {
                    systemTz = systemTimeZones.FirstOrDefault(tz => tz.Id == windowsId);
                }
            }

            // Anything still unmatched is stored as UTC's id, so the stored value is either an
            // installed zone's id or UTC's id.
            return systemTz == null ? Utc.Id : systemTz.Id;
        }
    }
}
