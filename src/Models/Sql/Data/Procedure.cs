/*
 * Defines a procedure record stored through the data context. Two implicit operators convert it to
 * and from its view model, copying the same eight fields one for one. A null input converts to
 * null in both directions. Neither operator copies the ProcedureTrainees collection, so a round
 * trip through the view model comes back without it.
 */
using ProjectXEDWeb.Models.Sql.Data;
using ProjectXEDWeb.ViewModels.Procedure;
using System;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class Procedure :EntityModel
    {
		public String ProcedureSkill { get; set; }

		//ID from the ACEM procedure IF SUPPORTED BY UI
		public String IDCode { get; set; }

		public String Category { get; set; }

		public Boolean Active { get; set; }

		/// <summary>
		/// Virtual, so Entity Framework can lazy-load the trainee links for this procedure on first
		/// access.
		/// </summary>
		public virtual System.Collections.Generic.ICollection<ProcedureTrainee> ProcedureTrainees { get; set; }

        public static implicit operator ProcedureViewModel(ProjectXEDWeb.Models.Sql.Data.Procedure dataModel)
        {
            if(dataModel == null)
            {
                return null;
            }

            return new ProcedureViewModel()
            {
                Id = dataModel.Id,
                Active = dataModel.Active,
                Category = dataModel.Category,
                CreatedAt = dataModel.CreatedAt,
                Deleted = dataModel.Deleted,
                IDCode = dataModel.IDCode,
                ProcedureSkill = dataModel.ProcedureSkill,
                UpdatedAt = dataModel.UpdatedAt
            };
        }

        /// <summary>
        /// Builds a new Procedure object that no context is tracking yet, even when its Id matches
        /// a stored row.
        /// </summary>
        public static implicit operator Procedure (ProcedureViewModel viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }

            return new Procedure()
            {
                Id = viewModel.Id,
                Active = viewModel.Active,
                Category = viewModel.Category,
                CreatedAt = viewModel.CreatedAt,
                Deleted = viewModel.Deleted,
                IDCode = viewModel.IDCode,
                ProcedureSkill = viewModel.ProcedureSkill,
                UpdatedAt = viewModel.UpdatedAt
            };
        }
    }
}
