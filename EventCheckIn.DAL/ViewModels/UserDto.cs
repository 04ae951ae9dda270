/*
 * Describes a user profile: names, email, birth date, gender, phone, metadata text, a nested
 * AdressDto, an active flag, a wallet id and an auth provider. Id carries the Key attribute, and
 * DateOfBirth is a nullable number that may be absent.
 */
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.ViewModels
{
    public class UserDto
    {
        [Key]
        public long Id { get; set; }

        public string ErrorMessage { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public long? DateOfBirth { get; set; }

        public string Gender { get; set; }

        public string PhoneNumber { get; set; }

        public string Metadata { get; set; }

        public AdressDto Adress { get; set; }

        public bool Active { get; set; }

        public string WalletId { get; set; }

        public string AuthProvider { get; set; }
    }
}
