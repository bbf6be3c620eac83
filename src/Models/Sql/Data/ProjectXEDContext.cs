/*
 * Entity Framework context that exposes one set for each stored entity type. It supplies the
 * tables behind the entity classes and their conversions. Model building changes one thing only:
 * it turns off table name pluralizing.
 */
using System.Data.Entity;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class ProjectXEDContext : DbContext
    {
        /// <summary>
        /// DbContext first looks this name up as a connection string name and otherwise uses it as
        /// the database name.
        /// </summary>
        public ProjectXEDContext() : base("ProjectXEDContext")
        {
        }

        public virtual DbSet<HealthOrganisation> HealthOrganisations { get; set; }
        public virtual DbSet<Hospital> Hospitals { get; set; }
        public virtual DbSet<Procedure> Procedures { get; set; }
        public virtual DbSet<ProcedureTrainee> ProcedureTrainees { get; set; }
        public virtual DbSet<UserAccount> UserAccounts { get; set; }
        public virtual DbSet<WBAAssessment> WBAAssessments { get; set; }
        public virtual DbSet<WBAAssesmentType> WBAAssessmentTypes { get; set; }
        public virtual DbSet<HospitalUserAccount> HospitalUserAccounts { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, Procedure would map to a table named Procedures; with it, each table
            // takes the singular class name.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }
    }
}
