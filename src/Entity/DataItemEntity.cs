/*
 * EF entity for a data item head row, keyed by a string configured as generated on add. The
 * example saves one with ItemCode and ItemName Gender, ParentId "0", EnabledMark 1 and DeleteMark
 * 0. Its detail rows point back to it through ItemId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_DataItem table.
    /// </summary>
    [Table("Base_DataItem")]
    public class DataItemEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string ItemId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? DeleteMark { get; set; }
        public string Description { get; set; }
        public int? EnabledMark { get; set; }
        public int? IsNav { get; set; }
        public int? IsTree { get; set; }
        /// <summary>
        /// GetDataItemList is called with this code, not with ItemId.
        /// </summary>
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public string ParentId { get; set; }
        public int? SortCode { get; set; }
    }
}
