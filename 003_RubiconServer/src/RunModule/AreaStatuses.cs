/*
 * Area states as ushort. From TECHNO on, each value counts up by one, so ARMED is 2 and LAUNCH is
 * 17. Inserting a member renumbers every later one.
 */
namespace RunModule
{
    internal enum AreaStatuses : ushort
    {
        DISARMED = 0x0000,
        TECHNO = 0x0001,
        ARMED, // swa & sa & ma 
        AUTO_ON,
        NORM,
        NOT_READY,
        RESTORE,
        BYPASS,
        FAILURE,
        ERROR,
        INTRUSION,
        ALARM,
        SILENT_ALARM,
        FIRE1,
        FIRE2,
        EVAC_DELAY,
        LAUNCH_ENDS,  // Окончание спокойной постановки
        LAUNCH,     // Спокойная пост
    }
}
