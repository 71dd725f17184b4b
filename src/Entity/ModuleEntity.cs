/*
 * EF entity for a module row, keyed by a string configured as generated on add. The example saves
 * a root module with ParentId "0" and a child whose ParentId is the root's key. The menu listing
 * then prints the child's FullName and UrlAddress.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_Module table.
    /// </summary>
    [Table("Base_Module")]
    public class ModuleEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string ModuleId { get; set; }
        /// <summary>
        /// The flag columns are nullable ints, so each may hold a number or null.
        /// </summary>
        public int? AllowDelete { get; set; }
        public int? AllowEdit { get; set; }
        public int? AllowExpand { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? DeleteMark { get; set; }
        public string Description { get; set; }
        public string EnCode { get; set; }
        public int? EnabledMark { get; set; }
        public string FullName { get; set; }
        public string Icon { get; set; }
        public int? IsMenu { get; set; }
        public int? IsPublic { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// A plain string with no foreign-key attribute, so nothing here checks that the named
        /// parent exists.
        /// </summary>
        public string ParentId { get; set; }
        public int? SortCode { get; set; }
        public string Target { get; set; }
        public string UrlAddress { get; set; }
    }
}
