/*
 * Creates and removes the initial relational schema: eight tables for health organisations,
 * hospitals, user accounts, hospital–user links, procedures, trainee procedure records,
 * assessments and assessment types. Entity Framework calls Up when applying this migration and
 * Down when reverting it, and identifies the step by the Id and Target metadata returned by the
 * other half of this partial class. Up builds each table with its primary key, foreign keys and
 * indexes. Down removes foreign keys first, then indexes, then tables, so that no table is dropped
 * while a constraint still points at it.
 */
namespace ProjectXEDWeb.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Initial : DbMigration
    {
        /// <summary>
        /// Every table follows one pattern: a required string Id of at most 128 characters as
        /// primary key, nullable datetimeoffset(7) audit dates, a required IsDeleted flag, and a
        /// rowversion column that SQL Server changes on every write of the row, which Entity
        /// Framework can compare to detect concurrent edits.
        /// </summary>
        public override void Up()
        {
            // String columns without a maxLength become nvarchar(max) on SQL Server, so Name,
            // Suburb and Postcode are unbounded and cannot be indexed; only key and reference
            // columns are capped at 128.
            CreateTable(
                "dbo.HealthOrganisation",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        Name = c.String(),
                        Suburb = c.String(),
                        Postcode = c.String(),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsDeleted = c.Boolean(nullable: false),
                        DateDeleted = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
            // Both reference columns are nullable, so a hospital may exist without an organisation
            // or a user account; when set, the foreign key requires the value to match an existing
            // Id. Each reference column also gets its own index to speed joins and lookups on it.
            CreateTable(
                "dbo.Hospital",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        Name = c.String(),
                        HealthOrganisationId = c.String(maxLength: 128),
                        Suburb = c.String(),
                        Postcode = c.String(),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsDeleted = c.Boolean(nullable: false),
                        DateDeleted = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        UserAccount_Id = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.HealthOrganisation", t => t.HealthOrganisationId)
                .ForeignKey("dbo.UserAccount", t => t.UserAccount_Id)
                .Index(t => t.HealthOrganisationId)
                .Index(t => t.UserAccount_Id);
            
            // Link table between Hospital and UserAccount with its own string Id rather than a
            // composite key, so nothing here stops the same hospital and user pair from appearing
            // in more than one row. IsApproved is required, while DateApproved may stay null.
            CreateTable(
                "dbo.HospitalUserAccount",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        HospitalId = c.String(maxLength: 128),
                        UserAccountId = c.String(maxLength: 128),
                        IsDeleted = c.Boolean(nullable: false),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsApproved = c.Boolean(nullable: false),
                        DateApproved = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Hospital", t => t.HospitalId)
                .ForeignKey("dbo.UserAccount", t => t.UserAccountId)
                .Index(t => t.HospitalId)
                .Index(t => t.UserAccountId);
            
            // Parent table referenced by Hospital, HospitalUserAccount, ProcedureTrainee and
            // WBAAssessment; its Id must exist before any of those rows can point at it. IsActive,
            // IsEmailAddressVerified, IsAssessor and IsAdministrator are required booleans, while
            // email, names and the verification token are unbounded nullable strings.
            CreateTable(
                "dbo.UserAccount",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        IsActive = c.Boolean(nullable: false),
                        EmailAddress = c.String(),
                        FirstName = c.String(),
                        MiddleName = c.String(),
                        LastName = c.String(),
                        EmailAddressVerificationToken = c.String(),
                        PhoneNumber = c.String(),
                        IsEmailAddressVerified = c.Boolean(nullable: false),
                        IsAssessor = c.Boolean(nullable: false),
                        IsAdministrator = c.Boolean(nullable: false),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsDeleted = c.Boolean(nullable: false),
                        DateDeleted = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
            // References UserAccount through three separate columns, AssessorId, TraineeId and
            // UserAccount_Id, each with its own foreign key and index, so one row can link up to
            // three different accounts. It also links to Procedure and, through
            // CompletedAtHospitalId, to Hospital.
            CreateTable(
                "dbo.ProcedureTrainee",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        ProcedureId = c.String(maxLength: 128),
                        TraineeId = c.String(maxLength: 128),
                        AssessorId = c.String(maxLength: 128),
                        DateCompleted = c.DateTimeOffset(precision: 7),
                        CompletedAtHospitalId = c.String(maxLength: 128),
                        ComfortAssiting = c.Boolean(nullable: false),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsDeleted = c.Boolean(nullable: false),
                        DateDeleted = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        UserAccount_Id = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.UserAccount", t => t.AssessorId)
                .ForeignKey("dbo.Hospital", t => t.CompletedAtHospitalId)
                .ForeignKey("dbo.Procedure", t => t.ProcedureId)
                .ForeignKey("dbo.UserAccount", t => t.TraineeId)
                .ForeignKey("dbo.UserAccount", t => t.UserAccount_Id)
                .Index(t => t.ProcedureId)
                .Index(t => t.TraineeId)
                .Index(t => t.AssessorId)
                .Index(t => t.CompletedAtHospitalId)
                .Index(t => t.UserAccount_Id);
            
            // Standalone table with no foreign keys of its own; ProcedureTrainee.ProcedureId
            // points here. ChecklistType is a free-form unbounded string, not a reference to
            // another table.
            CreateTable(
                "dbo.Procedure",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        ChecklistType = c.String(),
                        Title = c.String(),
                        FacilitatorGuidance = c.String(),
                        IsDeleted = c.Boolean(nullable: false),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsMinimumNumberRequired = c.Boolean(nullable: false),
                        DateDeleted = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
            // Only AssessmentTypeId and TraineeId are constrained and indexed; SessionId is an
            // unbounded string with no foreign key, so any value, including one that matches
            // nothing, is accepted.
            CreateTable(
                "dbo.WBAAssessment",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        AssessmentTypeId = c.String(maxLength: 128),
                        DateStarted = c.DateTimeOffset(precision: 7),
                        DateCompleted = c.DateTimeOffset(precision: 7),
                        Comments = c.String(),
                        SessionId = c.String(),
                        TraineeId = c.String(maxLength: 128),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsDeleted = c.Boolean(nullable: false),
                        DateDeleted = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.WBAAssesmentType", t => t.AssessmentTypeId)
                .ForeignKey("dbo.UserAccount", t => t.TraineeId)
                .Index(t => t.AssessmentTypeId)
                .Index(t => t.TraineeId);
            
            // Target of WBAAssessment.AssessmentTypeId; the table name given here must match
            // exactly the name used in that foreign key and in the DropTable call in Down.
            CreateTable(
                "dbo.WBAAssesmentType",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        Name = c.String(),
                        DateAdded = c.DateTimeOffset(precision: 7),
                        IsDeleted = c.Boolean(nullable: false),
                        DateDeleted = c.DateTimeOffset(precision: 7),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        /// <summary>
        /// Reverts Up in three phases. The order matters because SQL Server will not drop a table
        /// while a foreign key constraint still refers to it.
        /// </summary>
        public override void Down()
        {
            // Removes all eleven foreign keys added in Up. Each call names the dependent table,
            // its column and the referenced table, which together identify the constraint Entity
            // Framework created.
            DropForeignKey("dbo.WBAAssessment", "TraineeId", "dbo.UserAccount");
            DropForeignKey("dbo.WBAAssessment", "AssessmentTypeId", "dbo.WBAAssesmentType");
            DropForeignKey("dbo.ProcedureTrainee", "UserAccount_Id", "dbo.UserAccount");
            DropForeignKey("dbo.ProcedureTrainee", "TraineeId", "dbo.UserAccount");
            DropForeignKey("dbo.ProcedureTrainee", "ProcedureId", "dbo.Procedure");
            DropForeignKey("dbo.ProcedureTrainee", "CompletedAtHospitalId", "dbo.Hospital");
            DropForeignKey("dbo.ProcedureTrainee", "AssessorId", "dbo.UserAccount");
            DropForeignKey("dbo.HospitalUserAccount", "UserAccountId", "dbo.UserAccount");
            // The Hospital to UserAccount key is dropped here, ahead of the HospitalUserAccount to
            // Hospital key, so the order of foreign key drops within this phase does not follow
            // the table order used in Up.
            DropForeignKey("dbo.Hospital", "UserAccount_Id", "dbo.UserAccount");
            DropForeignKey("dbo.HospitalUserAccount", "HospitalId", "dbo.Hospital");
            DropForeignKey("dbo.Hospital", "HealthOrganisationId", "dbo.HealthOrganisation");
            // Removes each index created in Up, one per reference column, identified by table and
            // column list; by now no constraint depends on them.
            DropIndex("dbo.WBAAssessment", new[] { "TraineeId" });
            DropIndex("dbo.WBAAssessment", new[] { "AssessmentTypeId" });
            DropIndex("dbo.ProcedureTrainee", new[] { "UserAccount_Id" });
            DropIndex("dbo.ProcedureTrainee", new[] { "CompletedAtHospitalId" });
            DropIndex("dbo.ProcedureTrainee", new[] { "AssessorId" });
            DropIndex("dbo.ProcedureTrainee", new[] { "TraineeId" });
            DropIndex("dbo.ProcedureTrainee", new[] { "ProcedureId" });
            DropIndex("dbo.HospitalUserAccount", new[] { "UserAccountId" });
            DropIndex("dbo.HospitalUserAccount", new[] { "HospitalId" });
            DropIndex("dbo.Hospital", new[] { "UserAccount_Id" });
            DropIndex("dbo.Hospital", new[] { "HealthOrganisationId" });
            // With every constraint gone, the eight tables can be dropped in any order; the
            // sequence here differs from the order in which Up created them.
            DropTable("dbo.WBAAssesmentType");
            DropTable("dbo.WBAAssessment");
            DropTable("dbo.Procedure");
            DropTable("dbo.ProcedureTrainee");
            DropTable("dbo.UserAccount");
            DropTable("dbo.HospitalUserAccount");
            DropTable("dbo.Hospital");
            // Dropping the tables also destroys all rows in them, so reverting this migration
            // deletes every record these tables held.
            DropTable("dbo.HealthOrganisation");
        }
    }
}
