/*
 * Base for the SQL entities: a string key Id, a soft-delete flag, a creation time, a
 * database-computed update time and a Timestamp row version that Entity Framework checks on
 * update.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public abstract class EntityModel
    {
        public DateTimeOffset? CreatedAt { get; set; }
        public bool Deleted { get; set; }

        
        [Key]
        [Column(Order = 0)]
        public string Id { get; set; }
        
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTimeOffset? UpdatedAt { get; set; }

        [Timestamp]
        public byte[] Version { get; set; }
    }
}
