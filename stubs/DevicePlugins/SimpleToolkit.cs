// Stand-in for SimpleToolkit (SimpleToolkit.Core and SimpleToolkit.SimpleShell): the app only turns
// them on, and the phone stand-in has nothing for them to change.
namespace SimpleToolkit.Core
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseSimpleToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace SimpleToolkit.SimpleShell
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseSimpleShell(this MauiAppBuilder builder) => builder;
    }
}
