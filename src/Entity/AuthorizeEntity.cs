/*
 * EF entity for one grant row linking an ObjectId to an ItemId, keyed by a string configured as
 * generated on add.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_Authorize table.
    /// </summary>
    [Table("Base_Authorize")]
    public class AuthorizeEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string AuthorizeId { get; set; }
        /// <summary>
        /// An int?, so an AuthorizeTypeEnum value goes in as its number, Role 1 or User 2, or stays
        /// null.
        /// </summary>
        public int? Category { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public string ItemId { get; set; }
        public int? ItemType { get; set; }
        public string ObjectId { get; set; }
        public int? SortCode { get; set; }
    }
}
