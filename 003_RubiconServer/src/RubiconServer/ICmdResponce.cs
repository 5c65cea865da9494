/*
 * Command outcome: a success flag and a message, plus a typed Result in the generic form.
 */
namespace RubiconServer
{
    public interface ICmdResponce
    {
        bool IsSuccessful { get; set; }
        string Msg { get; set; }
    }
    public interface ICmdResponce<T> : ICmdResponce
    {
        T Result { get; set; }
    }
}
