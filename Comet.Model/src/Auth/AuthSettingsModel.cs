/*
 * Holds a single login notification message string for authentication settings.
 */
namespace Comet.Model.Auth
{
    public class AuthSettingsModel
    {
        public string LoginNotificationMessage { get; set; }
    }
}
