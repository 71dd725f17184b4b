/*
 * Gives the log entity only a string key, marked as generated on insert, for EF to map.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriroLin.BaseApplication.Entity
{
    /// <summary>
    /// Maps to the Base_Log table.
    /// </summary>
    [Table("Base_Log")]
    public class LogEntity
    {
        /// <summary>
        /// With Identity set, EF expects the database, not the caller, to supply LogId when a row
        /// is added.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string LogId { get; set; }
    }
}
