namespace RubiconServer.Enums
{
    /// <summary>
    /// Byte values match Protocol.TCUsecases one for one, so both enums must be changed together;
    /// the numbering has gaps.
    /// </summary>
    public enum TCUsecase : byte
    {
        // 0 = not set: the TCO.Usecase setter ignores it.
        TC_UNDEFINED = 0x00,
        FAILURE_OUTPUT = 0x06,
        TECHNO_INPUT = 0x09,
        RESET_INPUT = 0x0E,
        FIRE = 0x11,
        MANUAL_FIRE = 0x12,
        FIRE1_OUTPUT = 0x19,
        FIRE2_OUTPUT = 0x1A,
        ALARM_INPUT = 0x21,
        BUTTON_ARM = 0x22,
        BUTTON_DISARM = 0x23,
        ALARM_OUTPUT = 0x27,
        ARM_OUTPUT = 0x28,
        DUTY_CONTROL_INPUT = 0x29,
        EXTINGUISH_OUTPUT = 0x30,
        EVACUATION_OUTPUT = 0x31,
        DIRECTION = 0x33,
        REMOTE_CONTROL_INPUT = 0x35,
        LAUNCH_ENDS_INPUT = 0x36,
        LAUNCH_CANCELED_INPUT = 0x37,
        FAILURE_INPUT = 0x40,
        // Chosen values (no code defines them): FAILURE_AU next to the other failure roles,
        // TCO_SCRIPT next to UNIVERSAL_OUTPUT, ALL (a filter, "Все") at the top of the byte.
        FAILURE_AU = 0x41,
        ANNUNCIATOR = 0x50,
        AREA_LINK = 0x60,
        READER = 0x70,
        ACCESS_POINT = 0x71,
        UNIVERSAL_OUTPUT = 0x80,
        TCO_SCRIPT = 0x81,
        // Chosen values (no code defines them) for the use cases the editor (TCOVM) names.
        RELAY = 0x90,
        START_OTV = 0x91,
        ASPT_AVT = 0x92,
        START_GOEVAK = 0x93,
        START_GOEVAK_AVT = 0x94,
        RELAY_AVT = 0x95,
        GKF_PERSONAL_ACCESS = 0x96,
        GKF_AREALINK_ACCESS = 0x97,
        GKF_AR_MANAGMENT = 0x98,
        SIGNUM_REBOOT = 0x99,
        START_BKI = 0x9A,
        ALL = 0xFF
    }
}
