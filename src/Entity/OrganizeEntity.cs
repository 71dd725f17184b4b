/*
 * EF entity for an organize row. Every property besides the key is a string or a nullable value
 * type, so all other columns are optional. The example saves a head office with FullName, EnCode
 * and ParentId set, then reads its key back to tie a role and the account to it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_Organize table.
    /// </summary>
    [Table("Base_Organize")]
    public class OrganizeEntity
    {
        /// <summary>
        /// Configured as generated on add; the example reads this key after SaveForm returns.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string OrganizeId { get; set; }
        public string Address { get; set; }
        public string BusinessScope { get; set; }
        public int? Category { get; set; }
        public string CityId { get; set; }
        public string CountyId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? DeleteMark { get; set; }
        public string Description { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The example stores "HQ" here; IOrganizeService offers ExistEnCode, ExistFullName and
        /// ExistShortName checks for these fields.
        /// </summary>
        public string EnCode { get; set; }
        public int? EnabledMark { get; set; }
        public string Fax { get; set; }
        public DateTime? FoundedTime { get; set; }
        public string FullName { get; set; }
        public string InnerPhone { get; set; }
        public int? Layer { get; set; }
        public string Manager { get; set; }
        public string ManagerId { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public string Nature { get; set; }
        public string OuterPhone { get; set; }
        /// <summary>
        /// A plain string with no navigation or foreign-key attribute; the example uses "0" for a
        /// top-level row.
        /// </summary>
        public string ParentId { get; set; }
        public string Postalcode { get; set; }
        public string ProvinceId { get; set; }
        public string ShortName { get; set; }
        public int? SortCode { get; set; }
        public string WebAddress { get; set; }
    }
}
