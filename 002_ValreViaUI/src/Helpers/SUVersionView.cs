using RubiconServer.Structs;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// Firmware version of a network device as shown in its editor.
    /// </summary>
    public class SUVersionView
    {
        public string Version { get; }
        public string Build { get; }
        public string Date { get; }

        public SUVersionView(SUVersion version)
        {
            Version = version.Version.ToString();
            Build = version.Build.ToString();
            Date = version.Time.ToString("d");
        }

        public override string ToString() => $"версия {Version}; сборка {Build}; {Date}";
    }
}
