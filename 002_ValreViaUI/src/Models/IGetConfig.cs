/*
 * Exposes an object's configuration as a ConfigObjectBase through a read-only property.
 */
using RubiconServer.Configurations;

namespace ValreVia.UI.Models {
    interface IGetConfig {
        ConfigObjectBase Config { get; }
    }
}
