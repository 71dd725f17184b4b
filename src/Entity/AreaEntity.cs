using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_Area table; ParentId "0" marks a root area.
    /// </summary>
    [Table("Base_Area")]
    public class AreaEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string AreaId { get; set; }
        public string ParentId { get; set; }
        public string AreaName { get; set; }
        public int? SortCode { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
