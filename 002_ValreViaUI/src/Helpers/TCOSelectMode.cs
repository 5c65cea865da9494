/*
 * Declares three named selection modes with default values 0, 1 and 2.
 */
namespace ValreVia.UI.Helpers {
    enum TCOSelectMode {
        MultiArea,
        OneArea,
        Script
    }
}
