/*
 * Gives the team label for the en_US locale through a nested class named en_US.
 */
namespace EventCheckIn.DAL.ViewModels.Products
{
    public class TeamSettingsLocales
    {
        public en_US en_US { get; set; }
    }

    public class en_US
    {
        public string Locale { get; set; }
        public string TeamLabel { get; set; }
    }
}
