namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// Name-dictionary keys of panel sections without their own object: the section's file id in
    /// the top 16 bits, as the other entries of AllDevicesNames are built.
    /// </summary>
    public enum ObjectType : ulong
    {
        RS485 = 0x1800UL << 48,
        SMSGid = 0x1300UL << 48
    }

    /// <summary>
    /// Status object ids of the panel's two address loops.
    /// </summary>
    public enum ModuleType : ushort
    {
        PPK1 = 0xA000,
        PPK2 = 0xB000
    }
}
