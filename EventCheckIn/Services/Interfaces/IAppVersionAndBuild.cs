/*
 * Supplies the app's version number and build number as separate strings.
 */
namespace EventCheckIn.Services.Interfaces
{
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();

        string GetBuildNumber();
    }
}
