namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// One wire of a loop expander: its caption and its wire type code.
    /// </summary>
    public class SKSHSWire
    {
        public string[] WireTypes { get; set; }
        public string WireName { get; set; }
        public byte WireType { get; set; }
    }
}
