/*
 * Signature that turns raw config bytes into a dictionary of parameters keyed by name.
 */
using System.Collections.Generic;

namespace RunModule
{
    internal delegate Dictionary<string, object> CreateConfigParamsDelegate(List<byte> cfgData);
}
