/*
 * Adds the record's own Guid identifier to the hours-worked update fields.
 */
using System;

namespace Comet.Model.Models.HoursWorked
{

    public class HoursWorkedModel : HoursWorkedUpdateModel
    {
        public Guid HoursWorkedId { get; set; }
    }
}
