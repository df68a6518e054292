namespace PrileTro
{
    /// <summary>
    /// Values the import worker reports to the progress dialog; a null value leaves its control
    /// unchanged.
    /// </summary>
    internal class ProgressInfo
    {
        public string Message { get; private set; }
        public string Action { get; private set; }
        public string FileName { get; private set; }
        public int? LocalProgress { get; private set; }
        public int? OverProgress { get; private set; }

        public ProgressInfo(string message, string action, string fileName, int? localProgress, int? overProgress)
        {
            Message = message;
            Action = action;
            FileName = fileName;
            LocalProgress = localProgress;
            OverProgress = overProgress;
        }
    }
}
