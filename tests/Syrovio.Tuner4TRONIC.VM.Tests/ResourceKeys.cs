using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    /// <summary>
    /// The repository holds no .resx for Resources, so every IDS_* lookup throws; the tests answer
    /// each lookup with its key, and assert on keys.
    /// </summary>
    internal sealed class ResourceKeys : ResourceManager
    {
        [ModuleInitializer]
        internal static void Use()
        {
            typeof(Syrovio.Tuner4TRONIC.Resources.Properties.Resources).GetField("resourceMan", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new ResourceKeys());
        }

        public override string GetString(string name, CultureInfo culture)
        {
            return name;
        }
    }
}
