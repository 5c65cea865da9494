using System.Collections.Generic;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Scripts;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// Two configuration objects are the same when they live in the same panel file: areas by
    /// their SNID id, network devices, scripts, access levels and time zones by their file id.
    /// </summary>
    public class ConfigObjectBaseComparer : IEqualityComparer<ConfigObjectBase>
    {
        public bool Equals(ConfigObjectBase x, ConfigObjectBase y) => Equals(key(x), key(y));

        public int GetHashCode(ConfigObjectBase obj) => key(obj)?.GetHashCode() ?? 0;

        private static object key(ConfigObjectBase obj) => obj switch
        {
            Area a => a.ObjSNID.ID,
            NetDevice n => n.FileID,
            Script s => s.FileID,
            AccessLevel l => l.FileID,
            TimeZone t => t.FileID,
            _ => obj
        };
    }
}
