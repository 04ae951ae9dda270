using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// The popup only shows its text while the event is loading; it has nothing to bind.
    /// </summary>
    public class RefreshEventInformationPopupViewModel : BaseViewModel
    {
    }
}
