/*
 * Exposes a node's children; ShowConfigurationDifferences recurses through them.
 */
using System.Collections.Generic;

namespace ValreVia.UI.Models.Interfaces {
    interface IChildren {
        IEnumerable<RubiconObjectBase> Children { get; }
    }
}
