// Stand-in for Xamarin.CommunityToolkit: only the Init that the generated initializer calls.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
