/*
 * Declares an entity for a configuration record with a database-generated integer key, name,
 * value, group, remark and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// The table name is set explicitly, so renaming the class leaves the Base_Config mapping
    /// unchanged.
    /// </summary>
    [Table("Base_Config")]
    public class ConfigEntity 
    {
        #region 属性

        /// <summary>
        /// 主键
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// 系统名称
        /// </summary>
        public string BName { get; set; }

        /// <summary>
        /// 传值
        /// </summary>
        public string BValues { get; set; }

        /// <summary>
        /// 分组
        /// </summary>
        public string BGroup { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string BMark { get; set; }

        /// <summary>
        /// Nullable, so a record can exist without a creation time.
        /// </summary>
        public DateTime? CreateDate { get; set; }

        public string CreateUser { get; set; }
        /// <summary>
        /// Held as a string rather than a bool.
        /// </summary>
        public string Enabled { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUser { get; set; }
        /// <summary>
        /// Not nullable, so a record with no sort value set has 0.
        /// </summary>
        public float Sort { get; set; }
        #endregion
    }
}
