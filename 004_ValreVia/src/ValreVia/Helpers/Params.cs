/*
 * Holds string keys whose text equals each constant's own identifier through nameof, so renaming a
 * constant renames its key.
 */
namespace ValreVia.Helpers
{
    public class Params
    {
        public const string AreaIDs = nameof(AreaIDs);
        public const string AreaID = nameof(AreaID);
        public const string Ethernet = nameof(Ethernet);
        public const string PCConnection = nameof(PCConnection);
        public const string Web = nameof(Web);
        public const string RemoteSever = nameof(RemoteSever);
    }
}
