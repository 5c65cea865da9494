/*
 * Message kinds: info, error, warning and progress, numbered 0 to 3.
 */
namespace RubiconServer.Enums
{
    public enum MsgType
    {
        Info,
        Error,
        Warning,
        Progress,
    }
}
