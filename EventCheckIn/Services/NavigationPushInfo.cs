/*
 * Carries one navigation request: the source page, the target page, and the mode that
 * NavigationService.PushAsync switches on.
 */
using EventCheckIn.Constants;
using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.Services
{
    public class NavigationPushInfo
    {
        public PageConstants.Pages From { get; set; }
        public PageConstants.Pages To { get; set; }
        public NavigationMode Mode { get; set; }
    }
}
