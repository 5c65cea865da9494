namespace RubiconServer
{
    /// <summary>
    /// Result of a panel command: success, and the text of the panel's return code (empty on
    /// success) or of the failure.
    /// </summary>
    public class CmdResponce : ICmdResponce
    {
        public bool IsSuccessful { get; set; }
        public string Msg { get; set; }

        public CmdResponce(bool isSuccessful, string msg)
        {
            IsSuccessful = isSuccessful;
            Msg = msg;
        }
    }

    /// <summary>
    /// Result of a panel command with the value it returned.
    /// </summary>
    public class CmdResponce<T> : CmdResponce, ICmdResponce<T>
    {
        public T Result { get; set; }

        public CmdResponce(bool isSuccessful, T result, string msg) : base(isSuccessful, msg)
        {
            Result = result;
        }
    }
}
