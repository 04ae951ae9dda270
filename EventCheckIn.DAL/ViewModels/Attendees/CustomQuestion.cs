namespace EventCheckIn.DAL.ViewModels.Attendees {
    /// <summary>
    /// Wraps the admin-defined answers.
    /// </summary>
    public class CustomQuestion {
        // Un-typed object mapping answers to whichever custom fields the admin created for the product.
        public object Questions { get; set; }
    }
}
