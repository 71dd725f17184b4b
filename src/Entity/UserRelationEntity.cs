/*
 * EF entity pairing a UserId with an ObjectId under a nullable Category.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_UserRelation table.
    /// </summary>
    [Table("Base_UserRelation")]
    public class UserRelationEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string UserRelationId { get; set; }
        public int? Category { get; set; }
        /// <summary>
        /// CreateDate and SortCode are not nullable, so they are required columns that store
        /// default(DateTime) and 0 when left unset.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? IsDefault { get; set; }
        public string ObjectId { get; set; }
        public int SortCode { get; set; }
        public string UserId { get; set; }
    }
}
