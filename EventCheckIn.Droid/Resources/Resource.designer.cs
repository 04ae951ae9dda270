// The resource ids the Android head uses, as aapt assigns them from Resources/.
namespace EventCheckIn.Droid
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int toolbar = 0x7f080001;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f0b0001;
            public const int Toolbar = 0x7f0b0002;
        }
    }
}
