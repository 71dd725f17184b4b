/*
 * EF entity with four string columns; DepartmentId is the key, configured as generated on add, and
 * EnCode and FullName are the fields IDepartmentService checks for existing values.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_Department table.
    /// </summary>
    [Table("Base_Department")]
    public class DepartmentEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string DepartmentId { get; set; }
        public string ParentId { get; set; }
        public string EnCode { get; set; }
        public string FullName { get; set; }
    }
}
