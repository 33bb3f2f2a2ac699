namespace Comet.Resources.Admin.Users.UserModal
{
    /// <summary>
    /// Localized strings for UserModal.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class UserModal
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UserModal()
        {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.Admin.Users.UserModal.UserModal", typeof(UserModal).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The user can act as an investigation Approver..
        /// </summary>
        internal static string ActionApprover {
            get {
                return ResourceManager.GetString("ActionApprover", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to By toggling active user to OFF, the user will be set to inactive and a password reset will be sent to their email. It will also remove their approver role..
        /// </summary>
        internal static string ActiveUserReset {
            get {
                return ResourceManager.GetString("ActiveUserReset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add User.
        /// </summary>
        internal static string AddUser {
            get {
                return ResourceManager.GetString("AddUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Country Code.
        /// </summary>
        internal static string CountryCode {
            get {
                return ResourceManager.GetString("CountryCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit User.
        /// </summary>
        internal static string EditUser {
            get {
                return ResourceManager.GetString("EditUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Duplicate User.
        /// </summary>
        internal static string ExistingUser {
            get {
                return ResourceManager.GetString("ExistingUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A user with an email of {0} already exists. Cannot create a duplicate user..
        /// </summary>
        internal static string ExistingUserMess {
            get {
                return ResourceManager.GetString("ExistingUserMess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the login location for each of the user&apos;s where the toggle has been activated.
        /// </summary>
        internal static string LocationLabel {
            get {
                return ResourceManager.GetString("LocationLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a login location where the toggle has been activated.
        /// </summary>
        internal static string LocationLabelNoUser {
            get {
                return ResourceManager.GetString("LocationLabelNoUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The system admin record does not have a login location so it is not eligible to be modified..
        /// </summary>
        internal static string LocationLabelSysAdmn {
            get {
                return ResourceManager.GetString("LocationLabelSysAdmn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logins.
        /// </summary>
        internal static string Logins {
            get {
                return ResourceManager.GetString("Logins", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Email the Reset Password.
        /// </summary>
        internal static string PasswordResetEmail {
            get {
                return ResourceManager.GetString("PasswordResetEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phone.
        /// </summary>
        internal static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Email address has been changed, please provide a new email..
        /// </summary>
        internal static string ProvideNewEmail {
            get {
                return ResourceManager.GetString("ProvideNewEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Re-Enable User.
        /// </summary>
        internal static string ReEnabled {
            get {
                return ResourceManager.GetString("ReEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset Password.
        /// </summary>
        internal static string ResetPassword {
            get {
                return ResourceManager.GetString("ResetPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initiates a process to inform the user of a password change and require the user to select and change the password at next login..
        /// </summary>
        internal static string ResetPasswordMess {
            get {
                return ResourceManager.GetString("ResetPasswordMess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Roles.
        /// </summary>
        internal static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Created.
        /// </summary>
        internal static string UserCreated {
            get {
                return ResourceManager.GetString("UserCreated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User was not able to be created.
        /// </summary>
        internal static string UserNotCreated {
            get {
                return ResourceManager.GetString("UserNotCreated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User is Not Enabled.
        /// </summary>
        internal static string UserNotEnabled {
            get {
                return ResourceManager.GetString("UserNotEnabled", resourceCulture);
            }
        }
    }
}
