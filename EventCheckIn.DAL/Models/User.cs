/*
 * Holds a user's profile, contact details, address and account flags as plain settable properties,
 * with no logic of its own.
 */
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.Models
{
    public class User
    {

        /// <summary>
        /// The Key attribute marks Id as the entity's primary key.
        /// </summary>
        [Key]
        public long Id { get; set; }

        public string ErrorMessage { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Nullable, so a missing birth date is stored as null rather than 0.
        /// </summary>
        public long? DateOfBirth { get; set; }

        public string Gender { get; set; }

        public string PhoneNumber { get; set; }

        public string Metadata { get; set; }

        public Adress Adress { get; set; }

        public bool Active { get; set; }

        public string WalletId { get; set; }

        public string AuthProvider { get; set; }

        public bool IsFirstLaunch { get; set; }

        public string DeviceName { get; set; }
    }
}
