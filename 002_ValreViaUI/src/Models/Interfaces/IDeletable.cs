/*
 * Lets an object report, check and perform its own deletion.
 */
namespace ValreVia.UI.Models.Interfaces {
    interface IDeletable {
        bool CanDelete { get; }
        void Delete();
        bool AllowDelete();
    }
}
