/*
 * Carries only an error message text, with no other data.
 */
namespace EventCheckIn.DAL.ViewModels.Errors
{
    public class ErrorMessageDto
    {
        public string ErrorMessage { get; set; }
    }
}
