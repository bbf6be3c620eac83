/*
 * Entity for a health organisation that owns hospitals, with implicit conversions to and from
 * HealthOrganisationViewModel so the data layer can cast either way.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using System.Web;
using ProjectXEDWeb.Models.Sql.Data;
using ProjectXEDWeb.ViewModels.Organisation;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class HealthOrganisation : EntityModel
    {
        public string OrganisationName { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        
        /// <summary>
        /// Neither conversion copies this collection, so view models carry no hospitals and an
        /// entity built from a view model has it null.
        /// </summary>
        public virtual ICollection<Hospital> Hospitals { get; set; }

        /// <summary>
        /// Null converts to null, and Version is not read.
        /// </summary>
        public static implicit operator HealthOrganisationViewModel(HealthOrganisation dataModel)
        {
            if (dataModel == null) return null;
            return new HealthOrganisationViewModel
            {
                Id = dataModel.Id,
                Address = dataModel.Address,
                CreatedAt = dataModel.CreatedAt,
                Deleted = dataModel.Deleted,
                OrganisationName = dataModel.OrganisationName,
                PhoneNumber = dataModel.PhoneNumber,
                UpdatedAt = dataModel.UpdatedAt
            };
        }

        /// <summary>
        /// Builds a new entity that no context tracks yet; its Version stays null, so it holds no
        /// row version from the database.
        /// </summary>
        public static implicit operator HealthOrganisation(HealthOrganisationViewModel viewModel)
        {
            if (viewModel != null)
                return new HealthOrganisation
                {
                    Id = viewModel.Id,
                    Address = viewModel.Address,
                    CreatedAt = viewModel.CreatedAt,
                    Deleted = viewModel.Deleted,
                    OrganisationName = viewModel.OrganisationName,
                    PhoneNumber = viewModel.PhoneNumber,
                    UpdatedAt = viewModel.UpdatedAt
                };
            return null;
        }
        
    }
}
