namespace Chris.FrameCore.Models
{
    /// <summary>
    /// A service's answer to a list or page query: Code 0 means success.
    /// </summary>
    public class QuaryResult
    {
        public int Code { get; set; }

        public string Msg { get; set; }

        public int Count { get; set; }

        public object Data { get; set; }

        /// <summary>
        /// A fresh empty result, for a caller to fill.
        /// </summary>
        public static QuaryResult Current
        {
            get { return new QuaryResult(); }
        }
    }
}
