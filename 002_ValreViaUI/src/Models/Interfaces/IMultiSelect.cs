/*
 * Exposes one read-only flag for whether multi-selection is allowed.
 */
namespace ValreVia.UI.Models.Interfaces {
    interface IMultiSelect {
        bool AllowMultiSelect { get; }
    }
}
