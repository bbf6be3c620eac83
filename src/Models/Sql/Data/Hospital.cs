/*
 * Entity for a hospital that belongs to one health organisation through HealthOrganisationId, with
 * procedure trainee records and HospitalUserAccount links to user accounts. Implicit conversions
 * map it to and from HospitalViewModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using ProjectXEDWeb.ViewModels.Organisation;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class Hospital : EntityModel
    {
        public string HospitalName { get; set; }
       
        /// <summary>
        /// Foreign key for HealthOrganisation; the view model names it HealthOrganisationID.
        /// </summary>
        public string HealthOrganisationId { get; set; }
        public virtual HealthOrganisation HealthOrganisation { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }

        public virtual ICollection<ProcedureTrainee> ProcedureTrainees { get; set; }

        public virtual ICollection<HospitalUserAccount> HospitalUserAccounts { get; set; }

        /// <summary>
        /// Null converts to null; the two collections and Version are not copied, and the parent
        /// organisation goes across as ParentOrganisation.
        /// </summary>
        public static implicit operator HospitalViewModel(Hospital dataModel)
        {
            if (dataModel == null) return null;
            return new HospitalViewModel
            {
                Id = dataModel.Id,
                Address = dataModel.Address,
                CreatedAt = dataModel.CreatedAt,
                Deleted = dataModel.Deleted,
                HealthOrganisationID = dataModel.HealthOrganisationId,
                ParentOrganisation = dataModel.HealthOrganisation,
                HospitalName = dataModel.HospitalName,
                PhoneNumber = dataModel.PhoneNumber,
                UpdatedAt = dataModel.UpdatedAt
            };
        }

        /// <summary>
        /// Both the key HealthOrganisationId and the HealthOrganisation object come from the view
        /// model, so the two can name different organisations if its HealthOrganisationID and
        /// ParentOrganisation disagree.
        /// </summary>
        public static implicit operator Hospital(HospitalViewModel viewModel)
        {
            if (viewModel == null) return null;
            return new Hospital
            {
                Id = viewModel.Id,
                Address = viewModel.Address,
                CreatedAt = viewModel.CreatedAt,
                Deleted = viewModel.Deleted,
                HealthOrganisationId = viewModel.HealthOrganisationID,
                HealthOrganisation = viewModel.ParentOrganisation,
                HospitalName = viewModel.HospitalName,
                PhoneNumber = viewModel.PhoneNumber,
                UpdatedAt = viewModel.UpdatedAt
            };

        }
    }
}
