namespace RubiconServer.Enums
{
    public enum ReaderInterface
    {
        TouchMemory_IButton,
        Wiegand26,
        TouchMemory_IButton26,
        Rs485,
        Wiegand44, // named by the card reader dialog; the value is chosen
    }
}
