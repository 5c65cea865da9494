/*
 * Declares SaveChanges, which returns a string to the caller.
 */
namespace ValreVia.UI.Models.Interfaces {
    interface ISaveConfiguration {
        string SaveChanges();
    }
}
