/*
 * Covariant typed view of a configuration file that exposes its configuration object.
 */
using RubiconServer.Configurations;

namespace RubiconServer.ConfigFiles
{
    public interface IConfigFile<out T> : ICongigFile
        where T : ConfigObjectBase
    {
        T ConfigObject { get; }
    }
}
