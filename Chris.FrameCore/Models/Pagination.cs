namespace Chris.FrameCore.Models
{
    /// <summary>
    /// Page is 1-based; Records is set by the service to the number of matching rows.
    /// </summary>
    public class Pagination
    {
        public int Page { get; set; }

        public int Rows { get; set; }

        public int Records { get; set; }

        /// <summary>
        /// Filter conditions as a JSON object.
        /// </summary>
        public string ConditionJson { get; set; }
    }
}
