/*
 * Holds one chart point: a month paired with its total hours worked.
 */
using System;

namespace Comet.Model.Models.HoursWorked
{
    public class HoursWorkedChartDataModel
    {
        public int TotalHoursWorked { get; set; }
        public DateTime Month { get; set; }
    }
}
