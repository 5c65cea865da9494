using RubiconServer.Enums;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// A status bar message: plain text, or the progress of a panel's file transfer.
    /// </summary>
    public class Msg
    {
        public string Info { get; }

        public Msg(string info)
        {
            Info = info;
        }

        public Msg(string name, string fileName, int percent, MsgType msgType)
        {
            Info = percent > 0 ? $"{name}: {fileName} ({percent}%)" : $"{name}: {fileName}";
        }
    }
}
