/*
 * EF entity for a user account. Every property is a string or a nullable value type, so EF makes
 * all columns optional apart from the key, which is configured as generated on add. The example
 * builds one with only UserId and RealName set and never saves it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_User table.
    /// </summary>
    [Table("Base_User")]
    public class UserEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string UserId { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Each is nullable on its own, so a row may carry one without the other.
        /// </summary>
        public DateTime? AllowEndTime { get; set; }
        public DateTime? AllowStartTime { get; set; }
        public string AnswerQuestion { get; set; }
        public DateTime? Birthday { get; set; }
        /// <summary>
        /// A nullable int rather than a bool, so the column holds a number or null.
        /// </summary>
        public int? CheckOnLine { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public int? DeleteMark { get; set; }
        public string DepartmentId { get; set; }
        public string Description { get; set; }
        public string DutyId { get; set; }
        public string DutyName { get; set; }
        public string Email { get; set; }
        public string EnCode { get; set; }
        public int? EnabledMark { get; set; }
        public DateTime? FirstVisit { get; set; }
        public int? Gender { get; set; }
        public string HeadIcon { get; set; }
        public DateTime? LastVisit { get; set; }
        /// <summary>
        /// Like the allow times, two separate nullable columns that may each be set or left null.
        /// </summary>
        public DateTime? LockEndDate { get; set; }
        public DateTime? LockStartDate { get; set; }
        public int? LogOnCount { get; set; }
        public string MSN { get; set; }
        public string Manager { get; set; }
        public string ManagerId { get; set; }
        public string Mobile { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        public string NickName { get; set; }
        public string OICQ { get; set; }
        public int? OpenId { get; set; }
        /// <summary>
        /// The example copies a saved organize's key here at run time, on the single instance that
        /// Current returns.
        /// </summary>
        public string OrganizeId { get; set; }
        public string Password { get; set; }
        public string PostId { get; set; }
        public string PostName { get; set; }
        public DateTime? PreviousVisit { get; set; }
        public string Question { get; set; }
        public string QuickQuery { get; set; }
        public string RealName { get; set; }
        public string RoleId { get; set; }
        public string Secretkey { get; set; }
        public int? SecurityLevel { get; set; }
        public string SimpleSpelling { get; set; }
        public int? SortCode { get; set; }
        public string Telephone { get; set; }
        public int? UserOnLine { get; set; }
        public string WeChat { get; set; }
        public string WorkGroupId { get; set; }
    }
}
