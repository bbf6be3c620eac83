/*
 * Link entity joining one hospital to one user account; the Active flag lets a link be switched
 * off, and the WBA assessor query counts only active links.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class HospitalUserAccount : EntityModel
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string HospitalId { get; set; }

        public virtual Hospital Hospital { get; set; }

        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string UserAccountId { get; set; }

        public virtual UserAccount UserAccount { get; set; }
        public bool Active { get; set; }
        
    }
}
