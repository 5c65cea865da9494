/*
 * Lists four object states; ShowConfigurationDifferences sets SAVED_WRITED or SAVEDNOTWRITED.
 */
namespace ValreVia.UI.Models
{
    public enum ObjectState
    {
        NOTSAVED,
        SAVED_WRITED,
        SAVEDNOTWRITED,
        DEFAULT,
    }
}
