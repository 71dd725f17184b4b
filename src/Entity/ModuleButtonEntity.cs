/*
 * EF entity for a module button. ModuleId holds the owning module's key as a plain string, with no
 * foreign-key attribute, and IModuleButtonService lists and pages buttons by module.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_ModuleButton table.
    /// </summary>
    [Table("Base_ModuleButton")]
    public class ModuleButtonEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string ModuleButtonId { get; set; }
        public string ActionAddress { get; set; }
        public string EnCode { get; set; }
        public string FullName { get; set; }
        public string Icon { get; set; }
        public string ModuleId { get; set; }
        public string ParentId { get; set; }
        public int? SortCode { get; set; }
    }
}
