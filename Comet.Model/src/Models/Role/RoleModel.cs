using Comet.Common.Permissions;
using System;

namespace Comet.Model.Models.Role
{
	/// <summary>
	/// A role and its permission values, one property for each product area.
	/// </summary>
	public class RoleModel
	{
		/// <summary>
		/// Unique identifier for the Role in the database
		/// </summary>
		public Guid RoleId { get; set; }

		/// <summary>
		/// The name of this Role in the system
		/// </summary>
		public string RoleName { get; set; }

		/// <summary>
		/// Carries whether the role may be edited; nothing here enforces it.
		/// </summary>
		public bool IsEditable { get; set; }

		/// <summary>
		/// use to store permissions
		/// </summary>
		public InvestigatePermissions InvestigatePermission { get; set; }
		public AssuredPermissions AssuredPermission { get; set; }
		public ActionTrackerPermissions ActionTrackerPermission { get; set; }
		public IncidentManagementPermissions IncidentManagementPermission { get; set; }
		public ExpertExtensionPermissions ExpertExtensionPermission { get; set; }
	}
}
