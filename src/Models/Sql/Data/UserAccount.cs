/*
 * Represents a stored user account with role flags and links to procedures, assessments and
 * hospitals. Hospital membership goes through HospitalUserAccount link rows, and the Hospitals
 * property reads them back, keeping only the active links. Four implicit operators convert to and
 * from two view models. UserAccountViewModel carries only the scalar fields, while UserViewModel
 * also carries a hospital list that becomes new link rows on the way in. None of the operators
 * copies Password or the procedure and assessment collections.
 */
using ProjectXEDWeb.ViewModels.Account;
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.Organisation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class UserAccount : EntityModel
    {
        public Boolean Active { get; set; }
        public String ACEMID { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String PhoneNumber { get; set; }
        public String Email { get; set; }
        /// <summary>
        /// None of the conversions below sets or reads this, so an entity built from a view model
        /// has a null Password.
        /// </summary>
        public String Password { get; set; }
        public Boolean Accessor { get; set; }
        public Boolean Trainee { get; set; }
        public Boolean SuperAdmin { get; set; }

        /// <summary>
        /// Not virtual, unlike HospitalUserAccounts, so EF does not lazy-load it; it fills only
        /// when loaded explicitly, for example with Include.
        /// </summary>
        public ICollection<ProcedureTrainee> ProcedureTrainee { get; set; }

        public ICollection<WBAAssessment> WBAAssessments { get; set; }
        public virtual ICollection<HospitalUserAccount> HospitalUserAccounts { get; set; }

        /// <summary>
        /// Has no setter, so EF does not map it to a column. Each get builds a new list, so adding
        /// to the result leaves HospitalUserAccounts unchanged. Example: three links, one inactive,
        /// give a list of two hospitals. A null collection gives an empty list.
        /// </summary>
        public List<Hospital> Hospitals
        {
            get
            {
                var hospitals = new List<Hospital>();
                if (HospitalUserAccounts != null)
                {
                    // Enumerating the virtual collection may trigger a lazy load. A link whose
                    // Hospital navigation is not populated adds a null entry.
                    foreach (var hospitalUserAccount in HospitalUserAccounts.Where(t => t.Active))
                    {
                        hospitals.Add(hospitalUserAccount.Hospital);
                    }
                }
                return hospitals;
            }
        }

        /// <summary>
        /// Carries only the scalar fields, so the entity comes back with no hospital links,
        /// procedures or assessments.
        /// </summary>
        public static implicit operator UserAccount(UserAccountViewModel viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }

            return new UserAccount()
            {
                Id = viewModel.Id,
                CreatedAt = viewModel.CreatedAt,
                Deleted = viewModel.Deleted,
                UpdatedAt = viewModel.UpdatedAt,

                Accessor = viewModel.Accessor,
                ACEMID = viewModel.ACEMID,
                Active = viewModel.Active,
                Email = viewModel.Email,
                FirstName = viewModel.FirstName,
                LastName = viewModel.LastName,
                PhoneNumber = viewModel.PhoneNumber,
                SuperAdmin = viewModel.SuperAdmin,
                Trainee = viewModel.Trainee
            };
        }

        /// <summary>
        /// Mirrors the operator above, with the null check inverted, and likewise skips every
        /// collection.
        /// </summary>
        public static implicit operator UserAccountViewModel(UserAccount dataModel)
        {
            if (dataModel != null)
            {
                return new UserAccountViewModel()
                {
                    Id = dataModel.Id,
                    CreatedAt = dataModel.CreatedAt,
                    Deleted = dataModel.Deleted,
                    UpdatedAt = dataModel.UpdatedAt,

                    Accessor = dataModel.Accessor,
                    ACEMID = dataModel.ACEMID,
                    Active = dataModel.Active,
                    Email = dataModel.Email,
                    FirstName = dataModel.FirstName,
                    LastName = dataModel.LastName,
                    PhoneNumber = dataModel.PhoneNumber,
                    SuperAdmin = dataModel.SuperAdmin,
                    Trainee = dataModel.Trainee
                };
            }

            return null;
        }

        /// <summary>
        /// Each hospital in HospitalList becomes an active link in HospitalUserAccounts.
        /// HospitalList must not be null, or ToList throws.
        /// </summary>
        public static implicit operator UserAccount(UserViewModel viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }

            var userAccount = new UserAccount()
            {
                Id = viewModel.Id,
                CreatedAt = viewModel.CreatedAt,
                Deleted = viewModel.Deleted,
                UpdatedAt = viewModel.UpdatedAt,

                Accessor = viewModel.Accessor,
                ACEMID = viewModel.ACEMID,
                Active = viewModel.Active,
                Email = viewModel.Email,
                FirstName = viewModel.FirstName,
                LastName = viewModel.LastName,
                PhoneNumber = viewModel.PhoneNumber,
                SuperAdmin = viewModel.SuperAdmin,
                Trainee = viewModel.Trainee
            };
            // A new list is assigned, so the only links are the ones built in this operator.
            userAccount.HospitalUserAccounts = new List<HospitalUserAccount>();
            foreach (var hospital in viewModel.HospitalList.ToList())
            {
                // Each link gets a fresh id from NewId and the user's CreatedAt. UserAccountId
                // takes the view model's Id, so that Id must already be the user's. Only
                // hospital.Id is read, and the Hospital navigation is left null. Example: two
                // hospitals in HospitalList give two active links with distinct ids.
                userAccount.HospitalUserAccounts.Add(new HospitalUserAccount { Id = ViewModels.BaseViewModel.NewId(), CreatedAt = viewModel.CreatedAt, Active = true, HospitalId = hospital.Id, UserAccountId = viewModel.Id });
            }

            return userAccount;
        }

        public static implicit operator UserViewModel(UserAccount dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            var userViewModel = new UserViewModel()
            {
                Id = dataModel.Id,
                CreatedAt = dataModel.CreatedAt,
                Deleted = dataModel.Deleted,
                UpdatedAt = dataModel.UpdatedAt,

                Accessor = dataModel.Accessor,
                ACEMID = dataModel.ACEMID,
                Active = dataModel.Active,
                Email = dataModel.Email,
                FirstName = dataModel.FirstName,
                LastName = dataModel.LastName,
                PhoneNumber = dataModel.PhoneNumber,
                SuperAdmin = dataModel.SuperAdmin,
                Trainee = dataModel.Trainee
            };
            // Hospitals always returns a list, empty when there are no links, so this check never
            // skips the loop.
            if (dataModel.Hospitals != null)
            {
                foreach (var hospital in dataModel.Hospitals)
                {
                    // Only hospitals from active links get here. Converting back with the operator
                    // above recreates them all as active links, so inactive links are lost.
                    userViewModel.HospitalList.Add(hospital);
                }
            }

            return userViewModel;
        }
    }
}
