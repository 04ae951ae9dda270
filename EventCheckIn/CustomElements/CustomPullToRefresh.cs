/*
 * Subclass of the pull-to-refresh layout that adds no behaviour of its own.
 */
using Refractored.XamForms.PullToRefresh;

namespace EventCheckIn.CustomElements
{
    public class CustomPullToRefresh : PullToRefreshLayout
    {
        public CustomPullToRefresh()
        {
        }
    }
}
