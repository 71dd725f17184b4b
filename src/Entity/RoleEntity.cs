/*
 * Maps one row of the Base_Role table, keyed by the string RoleId, with columns for organization,
 * category, code, name, flags, expiry, ordering and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    [Table("Base_Role")]
    public class RoleEntity
    {

        [Key]
        public string RoleId { get; set; }
        public string OrganizeId { get; set; }
        /// <summary>
        /// These int columns are nullable, so an unset category, flag or sort value reads as null
        /// rather than zero.
        /// </summary>
        public int? Category { get; set; }
        public string EnCode { get; set; }
        public string FullName { get; set; }
        public int? IsPublic { get; set; }
        public DateTime? OverdueTime { get; set; }
        public int? SortCode { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public string Description { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }

    }
}
