using System;

namespace Calvovo.Mobile.IServices.Common.Models
{
    /// <summary>
    /// The signed-in user as the directory returns it.
    /// </summary>
    public class User
    {
        public string UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string TaxId { get; set; }
        public DateTime? Birthdate { get; set; }
        public string SecurityQuestion { get; set; }
        public bool MustActivateAccount { get; set; }
        public bool MustChangePassword { get; set; }
        public string MobileEulaVersionSigned { get; set; }
        public DateTime? MobileDateEulaSigned { get; set; }

        /// <summary>
        /// True until the user has signed exactly the given terms-of-use version.
        /// </summary>
        public bool MustAcceptEula(string eulaVersion)
        {
            return MobileEulaVersionSigned != eulaVersion;
        }
    }
}
