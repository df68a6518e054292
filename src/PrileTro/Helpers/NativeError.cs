namespace PrileTro.Helpers
{
    /// <summary>
    /// An error code and its text, handed to Shared.ShowErrMsgAndStop.
    /// </summary>
    public class NativeError
    {
        public int ErrCode { get; set; }
        public string ErrDescription { get; set; }

        public NativeError()
        {
        }

        public NativeError(int errCode, string errDescription)
        {
            ErrCode = errCode;
            ErrDescription = errDescription;
        }
    }
}
