/*
 * Holds one item's identifiers, parent link, name, value, simple spelling, sort order and enabled
 * flag as settable properties, with no logic of its own.
 */
namespace PriroLin.BaseApplication.Model
{
    public class DataItemModel
    {
        public string ItemId { get; set; }
        public string EnCode { get; set; }
        public string ItemDetailId { get; set; }
        public string ParentId { get; set; }
        public string ItemName { get; set; }
        public string ItemValue { get; set; }
        public string SimpleSpelling { get; set; }
        public int? SortCode { get; set; }
        public int? EnabledMark { get; set; }
    }
}
