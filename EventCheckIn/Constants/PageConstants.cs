/*
 * Gives navigation a fixed set of screen identifiers and turns each into the page type to build.
 * Pages covers the screens and MenuPages fixes menu rows to list indexes. PagesToPageType maps a
 * Pages value to a Type, so a new screen needs both an enum member and a case there.
 */
using System;
using EventCheckIn.Views;

namespace EventCheckIn.Constants
{
    /// <summary>
    /// The pages the navigation service can show, and the menu rows by their list index.
    /// </summary>
    public static class PageConstants
    {
        public enum Pages
        {
            /// <summary>
            /// None and Unknown have no case in PagesToPageType, so asking for either throws.
            /// </summary>
            None,
            Unknown,
            Splash,
            Auth,
            ForgotPassword,
            HostEvents,
            Menu,
            CheckIn,
            EventSetup,
            StatsEvent,
            Tutorial,
            MySettings,
            AttendeeProfile,
            AttendeeInformation,
            AttendeeId,
            Waiver,
            ScanCheckIn
        }

        // Order must match the menu's list of items.
        public enum MenuPages
        {
            /// <summary>
            /// The numbers are written out, so moving a member in the source does not change its
            /// index; a new menu row takes the next number.
            /// </summary>
            CheckInPage = 0,
            EventSetupPage = 1,
            StatsPage = 2,
            TutorialPage = 3,
            MySettingsPage = 4
        }

        /// <summary>
        /// Each page type has a public parameterless constructor; a value with no page throws.
        /// </summary>
        public static Type PagesToPageType(Pages page)
        {
            switch (page)
            {
                case Pages.Splash: return typeof(SplashPage);
                case Pages.Auth: return typeof(AuthPage);
                case Pages.ForgotPassword: return typeof(ForgotPasswordPage);
                case Pages.HostEvents: return typeof(HostEventsPage);
                case Pages.Menu: return typeof(MenuPage);
                case Pages.EventSetup: return typeof(EventSetupPage);
                case Pages.Tutorial: return typeof(TutorialPage);
                case Pages.MySettings: return typeof(MySettingsPage);
                case Pages.CheckIn: return typeof(CheckInPage);
                case Pages.StatsEvent: return typeof(StatsEventPage);
                case Pages.AttendeeProfile: return typeof(AttendeeProfilePage);
                case Pages.AttendeeInformation: return typeof(AttendeeInformationPage);
                case Pages.AttendeeId: return typeof(AttendeeIdPage);
                case Pages.Waiver: return typeof(WaiverPage);
                case Pages.ScanCheckIn: return typeof(ScanCheckInPage);
                // Reached for None, for Unknown, for any member added without a case, and for any
                // integer cast to Pages outside the declared values.
                default: throw new ArgumentOutOfRangeException(nameof(page), page, "No page for this value");
            }
        }
    }
}
