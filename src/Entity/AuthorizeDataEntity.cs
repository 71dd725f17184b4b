/*
 * EF entity for a data grant row, keyed by AuthorizeDataId, which is configured as generated on
 * add.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_AuthorizeData table.
    /// </summary>
    [Table("Base_AuthorizeData")]
    public class AuthorizeDataEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string AuthorizeDataId { get; set; }
        public string AuthorizeConstraint { get; set; }
        public int? AuthorizeType { get; set; }
        /// <summary>
        /// Category, CreateDate and IsRead are not nullable, so EF makes them required columns, and
        /// a row saved without them stores 0 or default(DateTime).
        /// </summary>
        public int Category { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int IsRead { get; set; }
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public string ObjectId { get; set; }
        public string ResourceId { get; set; }
        public int? SortCode { get; set; }
    }
}
