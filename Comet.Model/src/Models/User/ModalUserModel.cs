/*
 * Holds a user's id, names and email address, and builds a full name and a name-with-email string
 * from them on each read.
 */
using System;

namespace Comet.Model.Models.User
{
    public class ModalUserModel
    {
        public Guid UserId { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        /// <summary>
        /// A null part becomes empty text, so a missing first name leaves a leading space.
        /// </summary>
        public string Fullname => $"{Firstname} {Lastname}";
        public string FullNameEmailAddress => $"{Firstname} {Lastname} ({EmailAddress})";
        public string EmailAddress { get; set; }
    }
}
