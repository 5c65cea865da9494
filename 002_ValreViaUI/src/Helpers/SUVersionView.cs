using RubiconServer.Structs;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// Firmware version of a network device as shown in its editor.
    /// </summary>
    public class SUVersionView
    {
        private readonly SUVersion _version;

        public SUVersionView(SUVersion version) => _version = version;

        public override string ToString() => $"версия {_version.Version}; сборка {_version.Build}; {_version.Time:d}";
    }
}
