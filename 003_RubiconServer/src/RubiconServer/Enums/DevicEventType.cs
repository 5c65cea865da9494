namespace RubiconServer.Enums
{
    /// <summary>
    /// Panel events that change a menu setting on the device itself (see RepairMethodAttribute).
    /// The values are chosen in declaration order; no code defines them.
    /// </summary>
    public enum DevicEventType
    {
        DE_LANGUAGE,
        DE_CONTRAST,
        DE_BUZZER,
        DE_SECTIONVIEW,
        DE_EVENT_C200
    }
}
