/*
 * Loads and saves user accounts, hospitals and health organisations for administration, opening a
 * new ProjectXEDContext in each method and disposing it before returning. Reads query the entity
 * sets, call ToList while the context is still open, and then convert each entity to its view
 * model with an explicit cast. Update methods find each stored row by Id, copy the incoming view
 * model's values onto it, and save. Add methods give each item a fresh Id and creation time before
 * inserting the batch. User updates also rebuild the user's hospital links so that they match the
 * user's HospitalList.
 */
namespace ProjectXEDWeb.Models.Sql
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ProjectXEDWeb.Models.Interface;
    using ProjectXEDWeb.ViewModels;
    using ProjectXEDWeb.ViewModels.Admin;
    using ProjectXEDWeb.ViewModels.Organisation;

    public class SqlAdminData : IAdminData
    {
        /// <summary>
        /// Keeps accounts where both Accessor and Active are true; the filter runs in the query,
        /// and the cast to UserViewModel happens in memory after ToList.
        /// </summary>
        public IList<UserViewModel> ActiveAssessors()
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                return db.UserAccounts.Where(t => t.Accessor && t.Active).ToList().ConvertAll(x => (UserViewModel)x);
            }
        }

        /// <summary>
        /// Returns the active assessors who have no hospital in the given health organisation. For
        /// example, with healthOrgId "A", a user linked to any hospital of organisation "A" is left
        /// out, while a user with no hospitals is kept.
        /// </summary>
        public IList<UserViewModel> ActiveAssessors(string healthOrgId)
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                // Reuses the parameterless overload, which opens and disposes its own context, so
                // the filtering below runs on view models in memory.
                var result = this.ActiveAssessors();
                var list = new List<UserViewModel>();
                foreach (UserViewModel user in result)
                {
                    if (!user.HospitalList.Exists(t => t.HealthOrganisationID == healthOrgId))
                    {
                        list.Add(user);
                    }
                }

                return list;
            }
        }

        public IList<UserViewModel> ActiveTrainees()
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                return db.UserAccounts.Where(t => t.Trainee && t.Active).ToList().ConvertAll(x => (UserViewModel)x);
            }
        }

        /// <summary>
        /// Writes the new Id and CreatedAt onto the caller's view models before each one is cast to
        /// an entity, so afterwards the caller's objects hold the stored keys.
        /// </summary>
        public void Add(List<UserViewModel> added)
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                foreach (var item in added)
                {
                    // new id needed
                    item.Id = BaseViewModel.NewId();

                    // set time added
                    item.CreatedAt = DateTimeOffset.UtcNow;
                    db.UserAccounts.Add((Data.UserAccount)item);
                }

                // A single save for the whole batch means every account added above is written in
                // the same call.
                db.SaveChanges();
            }
        }

        public IList<UserViewModel> InactiveUsers()
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                return db.UserAccounts.Where(t => !t.Active).ToList().ConvertAll(x => (UserViewModel)x);
            }
        }

        public IList<UserViewModel> AllUsers()
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                return db.UserAccounts.ToList().ConvertAll(x => (UserViewModel)x);
            }
        }

        /// <summary>
        /// Saves the account fields for every user first, then reconciles each user's hospital
        /// links: it adds missing links, reactivates existing ones and deactivates any link whose
        /// hospital is not in HospitalList. For example, with stored links to H1 and H2 and a list
        /// of H2 and H3, H3 is added, H2 is set active and H1 is set inactive.
        /// </summary>
        public void Update(List<UserViewModel> changed)
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                foreach (UserViewModel user in changed)
                {
                    // fetch stored account
                    var account = db.UserAccounts.Find(user.Id);
                    var tmp = (Data.UserAccount)user;

                    // apply incoming changes
                    try
                    {
                        // SetValues copies the view model properties whose names match onto the
                        // tracked entity, so only those fields are marked as changed.
                        db.Entry(account).CurrentValues.SetValues(user);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                db.SaveChanges();

                foreach (var user in changed)
                {
                    // new hospital
                    var newHospitals = user.HospitalList.Where(t => !db.HospitalUserAccounts.ToList().Exists(x => t.Id.Equals(x.HospitalId) && x.UserAccountId.Equals(user.Id)));
                    foreach (var hospital in newHospitals)
                    {
                        db.HospitalUserAccounts.Add(new Data.HospitalUserAccount()
                        {
                            CreatedAt = DateTimeOffset.UtcNow,
                            Active = true,
                            HospitalId = hospital.Id,
                            Id = BaseViewModel.NewId(),
                            UserAccountId = user.Id
                        });
                    }

                    // reactivate existing hospitals
                    var oldHospitals = user.HospitalList.Where(t => db.HospitalUserAccounts.ToList().Exists(x => t.Id.Equals(x.HospitalId) && x.UserAccountId.Equals(user.Id)));
                    foreach (var oldLink in oldHospitals)
                    {
                        var link = db.HospitalUserAccounts.Where(t => t.HospitalId.Equals(oldLink.Id) && t.UserAccountId.Equals(user.Id)).FirstOrDefault();
                        if (link != null)
                        {
                           // Replaces the link's values while keeping its Id, keys and CreatedAt,
                           // and clears Deleted so a link that was removed before becomes current
                           // again.
                           db.Entry(link).CurrentValues.SetValues(new Data.HospitalUserAccount()
                           {
                               Active = true,
                               CreatedAt = link.CreatedAt,
                               Deleted = false,
                               HospitalId = link.HospitalId,
                               Id = link.Id,
                               UpdatedAt = DateTimeOffset.UtcNow,
                               UserAccountId = link.UserAccountId
                           });
                        }
                    }

                    // Saving here stores the new links before the two deferred queries are
                    // enumerated again below. After the save, newHospitals yields nothing and
                    // oldHospitals yields every listed hospital, so currentList still covers the
                    // whole HospitalList.
                    db.SaveChanges();

                    // deactive all that are not on list
                    var currentList = newHospitals.Concat(oldHospitals).ToList();
                    // Loads this user's links and keeps those whose HospitalId matches no hospital
                    // Id in currentList.
                    foreach (var x in db.HospitalUserAccounts.Where(t => t.UserAccountId.Equals(user.Id)).ToList().Where(t => !currentList.Any(x => x.Id.Equals(t.HospitalId))))
                    {
                        // Marks the link inactive without removing the row, keeping CreatedAt and
                        // setting UpdatedAt.
                        db.Entry(x).CurrentValues.SetValues(new Data.HospitalUserAccount()
                        {
                            Active = false,
                            CreatedAt = x.CreatedAt,
                            Deleted = false,
                            HospitalId = x.HospitalId,
                            Id = x.Id,
                            UpdatedAt = DateTimeOffset.UtcNow,
                            UserAccountId = x.UserAccountId
                        });
                    }

                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Loads every hospital row with no filter and casts each one to HospitalViewModel after
        /// the query has run.
        /// </summary>
        public IList<HospitalViewModel> ActiveHospitals()
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                return db.Hospitals.ToList().ConvertAll(x => (HospitalViewModel)x);
            }
        }

        /// <summary>
        /// Loads all hospitals and then filters them in memory by HealthOrganisationID, using an
        /// exact string comparison.
        /// </summary>
        public IList<HospitalViewModel> Hospitals(string healthorgId)
        {
            return this.ActiveHospitals().Where(t => t.HealthOrganisationID == healthorgId).ToList();
        }

        /// <summary>
        /// Follows the same find, SetValues and save pattern as the user update, with no link
        /// handling.
        /// </summary>
        public void Update(List<HospitalViewModel> changed)
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                foreach (HospitalViewModel hospital in changed)
                {
                    // fetch stored hospital
                    var stored = db.Hospitals.Find(hospital.Id);

                    // apply incoming changes
                    try
                    {
                        db.Entry(stored).CurrentValues.SetValues(hospital);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                db.SaveChanges();
            }
        }

        /// <summary>
        /// As with users, each view model gets its new Id and CreatedAt before the cast, and all
        /// items are inserted in one save.
        /// </summary>
        public void Add(List<HospitalViewModel> added)
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                foreach (var item in added)
                {
                    // new id needed
                    item.Id = BaseViewModel.NewId();

                    // set time added
                    item.CreatedAt = DateTimeOffset.UtcNow;
                    db.Hospitals.Add((Data.Hospital)item);
                }

                db.SaveChanges();
            }
        }

        public IList<HealthOrganisationViewModel> HealthOrganisations()
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                return db.HealthOrganisations.ToList().ConvertAll(x => (HealthOrganisationViewModel)x);
            }
        }

        /// <summary>
        /// Copies the incoming values onto each stored organisation found by Id, then saves every
        /// change in one call.
        /// </summary>
        public void Update(List<HealthOrganisationViewModel> changed)
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                foreach (HealthOrganisationViewModel organisation in changed)
                {
                    // fetch stored organisation
                    var stored = db.HealthOrganisations.Find(organisation.Id);

                    // apply incoming changes
                    try
                    {
                        db.Entry(stored).CurrentValues.SetValues(organisation);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Writes a fresh Id and CreatedAt onto each caller object, then inserts the whole batch
        /// with a single save.
        /// </summary>
        public void Add(List<HealthOrganisationViewModel> added)
        {
            using (var db = new ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext())
            {
                foreach (var item in added)
                {
                    // new id needed
                    item.Id = BaseViewModel.NewId();

                    // set time added
                    item.CreatedAt = DateTimeOffset.UtcNow;
                    db.HealthOrganisations.Add((Data.HealthOrganisation)item);
                }

                db.SaveChanges();
            }
        }
    }
}
