/*
 * Declares the admin data operations: lists of users by status or role, hospitals and health
 * organisations, each with batch add and update through overloads that differ only by list element
 * type.
 */
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.Organisation;
using System.Collections.Generic;

namespace ProjectXEDWeb.Models.Interface
{
    interface IAdminData
    {
        IList<UserViewModel> ActiveAssessors();
        /// <summary>
        /// Narrows active assessors to one health organisation id.
        /// </summary>
        IList<UserViewModel> ActiveAssessors(string healthOrgId);
        IList<UserViewModel> ActiveTrainees();
        IList<UserViewModel> InactiveUsers();
        IList<UserViewModel> AllUsers();
        void Add(List<UserViewModel> added);
        void Update(List<UserViewModel> changed);

        IList<HospitalViewModel> ActiveHospitals();
        IList<HospitalViewModel> Hospitals(string healthorgId);
        void Update(List<HospitalViewModel> changed);
        void Add(List<HospitalViewModel> added);

        IList<HealthOrganisationViewModel> HealthOrganisations();
        void Update(List<HealthOrganisationViewModel> changed);
        void Add(List<HealthOrganisationViewModel> added);

    }
}
