// Stand-in for the maker's device library CS.Device: the device manager's software and user type.
namespace CS.Device
{
    public static class CsDevManager
    {
        public static string software;
        public static string userType;
    }
}
