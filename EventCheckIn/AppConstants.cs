/*
 * Holds fixed string values that code compares or stores by name; each constant's value is its own
 * name in capitals.
 */
namespace EventCheckIn
{
    public static class AppConstants
    {
        public const string Ticket = "TICKET";

        public const string Product = "PRODUCT";

        public const string Manager = "MANAGER";

        public const string Owner = "OWNER";

        public const string Accountant = "ACCOUNTANT";

        public const string Timer = "TIMER";

    }
}
