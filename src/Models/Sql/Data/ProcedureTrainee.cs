/*
 * Links a trainee to a procedure and records the assessor, the completion time, the hospital where
 * the procedure was done and whether the assessor approved it. Each related row is held twice: as
 * a string id and as a virtual navigation property. The two implicit operators convert to and from
 * the view model. Each nested object goes through that type's own operator, so a null navigation
 * stays null, while the id fields are copied separately. The view model spells its id properties
 * with "ID" and the entity with "Id".
 */
using ProjectXEDWeb.Models.Sql.Data;
using ProjectXEDWeb.ViewModels.Account;
using ProjectXEDWeb.ViewModels.Organisation;
using ProjectXEDWeb.ViewModels.Procedure;
using System;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class ProcedureTrainee : EntityModel
    {
		public String ProcedureId { get; set; }
		public virtual ProjectXEDWeb.Models.Sql.Data.Procedure Procedure { get; set; }

		public String TraineeId { get; set; }
		public virtual ProjectXEDWeb.Models.Sql.Data.UserAccount Trainee { get; set; }

		public String AssessorId { get; set; }
		public virtual ProjectXEDWeb.Models.Sql.Data.UserAccount Assessor { get; set; }

		/// <summary>
		/// Nullable, so a link can exist without a completion time.
		/// </summary>
		public DateTimeOffset? CompletedOn { get; set; }

		public String CompletedAtHospitalId { get; set; }
		public virtual ProjectXEDWeb.Models.Sql.Data.Hospital CompletedAtHospital { get; set; }

		public Boolean AssessorApproved { get; set; }

        public static implicit operator ProcedureTraineeViewModel(ProjectXEDWeb.Models.Sql.Data.ProcedureTrainee dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            return new ProcedureTraineeViewModel()
            {
                Id = dataModel.Id,
                Procedure = (ProcedureViewModel)dataModel.Procedure,
                ProcedureID = dataModel.ProcedureId,
                CreatedAt = dataModel.CreatedAt,
                Deleted = dataModel.Deleted,
                Trainee = (UserAccountViewModel)dataModel.Trainee,
                TraineeID = dataModel.TraineeId,
                UpdatedAt = dataModel.UpdatedAt,
                Assessor = (UserAccountViewModel)dataModel.Assessor,
                AssessorApproved = dataModel.AssessorApproved,
                AssessorID = dataModel.AssessorId,
                CompletedAtHospital = (HospitalViewModel)dataModel.CompletedAtHospital,
                CompletedAtHospitalID = dataModel.CompletedAtHospitalId,
                CompletedOn = dataModel.CompletedOn
            };


        }

        public static implicit operator ProcedureTrainee (ProcedureTraineeViewModel viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }

            // The ids are copied even when the nested objects are null, so the foreign keys
            // survive a view model that carries only ids.
            return new ProcedureTrainee()
            {
                Id = viewModel.Id,
                Procedure = (Procedure)viewModel.Procedure,
                ProcedureId = viewModel.ProcedureID,
                CreatedAt = viewModel.CreatedAt,
                Deleted = viewModel.Deleted,
                Trainee = (UserAccount)viewModel.Trainee,
                TraineeId = viewModel.TraineeID,
                UpdatedAt = viewModel.UpdatedAt,
                Assessor = (UserAccount)viewModel.Assessor,
                AssessorApproved = viewModel.AssessorApproved,
                AssessorId = viewModel.AssessorID,
                CompletedAtHospital = (Hospital)viewModel.CompletedAtHospital,
                CompletedAtHospitalId = viewModel.CompletedAtHospitalID,
                CompletedOn = viewModel.CompletedOn
            };

        }
    }
}
