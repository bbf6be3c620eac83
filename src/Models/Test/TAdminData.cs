/*
 * Keeps an in-memory store of users, health organisations and hospitals for the test data source,
 * seeded with sample records on first use. All records live in static lists, so every instance,
 * and every DataManager that builds one, sees and changes the same data. User queries merge the
 * three user lists through AllUsers and then filter by the Active, Accessor and Trainee flags, so
 * a record's flags, not the list it sits in, decide which query returns it. Add methods give each
 * new record a fresh Id, and Update methods swap in the passed object wherever a stored record has
 * the same Id.
 */
using ProjectXEDWeb.Models.Interface;
using ProjectXEDWeb.ViewModels;
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.Organisation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProjectXEDWeb.Models.Test
{
    public class TAdminData : IAdminData
    {
        /// <summary>
        /// Despite the names, Add can put inactive accounts in the assessor and trainee lists, and
        /// one user object may sit in several lists.
        /// </summary>
        private static List<UserViewModel> _activeAssessors;
        private static List<UserViewModel> _activeTrainees;
        private static List<UserViewModel> _inactiveUsers;
        private static List<HealthOrganisationViewModel> _organisations;
        private static List<HospitalViewModel> _hospitals;

        #region Constructor

        public TAdminData()
        {
            // Under the test source, dm.AdminData builds another TAdminData whose constructor runs
            // again. The nesting ends because each list is assigned before the Add that reaches
            // dm.AdminData, so the inner constructor finds it non-null and skips it.
            DataManager dm = new DataManager();
            if (_activeAssessors == null)
            {
                _activeAssessors = new List<UserViewModel>();
                _activeAssessors.Add(new UserViewModel() { Accessor = true, ACEMID = "11", Active = true, Email = "alex@users.example", FirstName = "Alex", LastName = "Carter", PhoneNumber = "0455", SuperAdmin = true, Trainee = false, Id =  BaseViewModel.NewId() });
                // The filter keeps hospitals whose parent organisation is named Alfred Health;
                // with the seed data those are Alfred Health and Sandringham, both under the first
                // organisation, so each seeded user with a HospitalList gets two hospitals.
                _activeAssessors.Add(new UserViewModel() { Accessor = true, ACEMID = "11", Active = true, Email = "sam@users.example", FirstName = "Sam", LastName = "Lastname", PhoneNumber = "0455", SuperAdmin = false, Trainee = false, Id = BaseViewModel.NewId(), HospitalList = dm.AdminData.ActiveHospitals().Where(t=> t.ParentOrganisation.OrganisationName == "Alfred Health").ToList() });
            }
            if (_activeTrainees == null)
            {
                _activeTrainees = new List<UserViewModel>();
                _activeTrainees.Add(new UserViewModel() { Accessor = false, ACEMID = "12", Active = true, Email = "jordan@users.example", FirstName = "Jordan", LastName = "Blake", PhoneNumber = "0400000000", SuperAdmin = false, Trainee = true, Id = BaseViewModel.NewId(), HospitalList = dm.AdminData.ActiveHospitals().Where(t => t.ParentOrganisation.OrganisationName == "Alfred Health").ToList() });
            }
            if (_inactiveUsers == null)
            {
                _inactiveUsers = new List<UserViewModel>();
                _inactiveUsers.Add(new UserViewModel() { Accessor = false, ACEMID = "11", Active = false, Email="test@users.example", FirstName = "Trainee", LastName = "Users", PhoneNumber = "sdsf", SuperAdmin = false, Trainee = true, Id = BaseViewModel.NewId() });
                _inactiveUsers.Add(new UserViewModel() { Accessor = false, ACEMID = "12", Active = false, Email="test2@users.example", FirstName = "ATrainee", LastName = "BUsers", PhoneNumber = "sdsf", SuperAdmin = false, Trainee = false, Id = BaseViewModel.NewId() });
            }
        }

        #endregion Constructor

        #region IAdminData Members

        public IList<UserViewModel> ActiveAssessors()
        {
            return AllUsers().Where(t => t.Accessor && t.Active).ToList();
        }

        /// <summary>
        /// Returns the stored assessor list itself, whatever healthOrgId is and with no Active
        /// filter, so changes the caller makes to that list change the store.
        /// </summary>
        public IList<UserViewModel> ActiveAssessors(string healthOrgId)
        {
            return _activeAssessors;
        }

        public IList<UserViewModel> ActiveTrainees()
        {
            return AllUsers().Where(t => t.Trainee && t.Active).ToList();
        }

        /// <summary>
        /// A user goes into every list whose condition it meets. A new trainee with Active false
        /// lands in both _inactiveUsers and _activeTrainees as the same object, and AllUsers later
        /// returns it once.
        /// </summary>
        public void Add(List<UserViewModel> added)
        {
            foreach (var user in added)
            {
                // Overwrites any Id the caller set, so the caller's object carries the new Id
                // afterwards.
                user.Id = BaseViewModel.NewId();
                if (!user.Active)
                {
                    _inactiveUsers.Add(user);
                }
                if (user.Trainee)
                {
                    _activeTrainees.Add(user);
                }
                if (user.Accessor)
                {
                    _activeAssessors.Add(user);
                }
            }
        }

        public IList<UserViewModel> InactiveUsers()
        {
            return AllUsers().Where(t => !t.Active).ToList();
        }

        /// <summary>
        /// Returns a new list but holding the stored objects, so editing a returned user edits the
        /// store.
        /// </summary>
        public IList<UserViewModel> AllUsers()
        {
            List<UserViewModel> users = new List<UserViewModel>();
            users.AddRange(_activeAssessors);
            users.AddRange(_activeTrainees);
            users.AddRange(_inactiveUsers);
            // An account can stand in more than one list; each is given once, and in each role
            // the seeded accounts come first.
            return users.GroupBy(t => t.Id).Select(t => t.First()).ToList();
        }

        /// <summary>
        /// Each list is searched separately and its match replaced by changedUser, so the same
        /// object ends up in every list that held the Id. Membership does not move when flags
        /// change, but the queries still follow the new flags because they filter on them. Ids with
        /// no match are skipped.
        /// </summary>
        public void Update(List<UserViewModel> changed)
        {
            foreach (UserViewModel changedUser in changed)
            {
                UserViewModel existing = _activeAssessors.FirstOrDefault(t => t.Id == changedUser.Id);
                if (existing != null)
                {
                    int index = _activeAssessors.IndexOf(existing);
                    if (index > -1)
                    {
                        _activeAssessors[index] = changedUser;
                    }
                }
                existing = _activeTrainees.FirstOrDefault(t => t.Id == changedUser.Id);
                if (existing != null)
                {
                    int index = _activeTrainees.IndexOf(existing);
                    if (index > -1)
                    {
                        _activeTrainees[index] = changedUser;
                    }
                }
                existing = _inactiveUsers.FirstOrDefault(t => t.Id == changedUser.Id);
                if (existing != null)
                {
                    int index = _inactiveUsers.IndexOf(existing);
                    if (index > -1)
                    {
                        _inactiveUsers[index] = changedUser;
                    }
                }
            }
        }

        /// <summary>
        /// Seeds four hospitals, the first two under HealthOrganisations()[0] and the last two
        /// under [1]. HealthOrganisations returns the same list on each call, so ParentOrganisation
        /// and HealthOrganisationID describe one organisation object.
        /// </summary>
        public IList<HospitalViewModel> ActiveHospitals()
        {
            if (_hospitals == null)
            {
                _hospitals = new List<HospitalViewModel>();
                _hospitals.Add(new HospitalViewModel() { Id = BaseViewModel.NewId(), HospitalName = "Alfred Health", ParentOrganisation = HealthOrganisations()[0], HealthOrganisationID = HealthOrganisations()[0].Id });
                _hospitals.Add(new HospitalViewModel() { Id = BaseViewModel.NewId(), HospitalName = "Sandringham", ParentOrganisation = HealthOrganisations()[0], HealthOrganisationID = HealthOrganisations()[0].Id });
                _hospitals.Add(new HospitalViewModel() { Id = BaseViewModel.NewId(), HospitalName = "Monash Medical Centre", ParentOrganisation = HealthOrganisations()[1], HealthOrganisationID = HealthOrganisations()[1].Id });
                _hospitals.Add(new HospitalViewModel() { Id = BaseViewModel.NewId(), HospitalName = "Dandenong", ParentOrganisation = HealthOrganisations()[1], HealthOrganisationID = HealthOrganisations()[1].Id });
            }
            return _hospitals;
        }

        /// <summary>
        /// Compares HealthOrganisationID to healthorgId exactly, so an unknown Id gives an empty
        /// list.
        /// </summary>
        public IList<HospitalViewModel> Hospitals(string healthorgId)
        {
            return ActiveHospitals().Where(t => t.HealthOrganisationID == healthorgId).ToList();
        }

        public void Update(List<HospitalViewModel> changed)
        {
            foreach (HospitalViewModel changedHosp in changed)
            {
                // Calling ActiveHospitals first ensures _hospitals is seeded. When no Id matches,
                // existing is null and IndexOf gives -1 unless the list holds a null entry, so
                // that item is skipped.
                var existing = ActiveHospitals().FirstOrDefault(t => t.Id == changedHosp.Id);
                int index = _hospitals.IndexOf(existing);
                if (index > -1)
                {
                    _hospitals[index] = changedHosp;
                }
            }
        }

        public void Add(List<HospitalViewModel> added)
        {
            foreach (HospitalViewModel hosp in added)
            {
                hosp.Id = BaseViewModel.NewId();
                // A hospital given only an organisation Id has its ParentOrganisation looked up
                // among the stored organisations, and an Id with no match leaves it null. A
                // hospital given both keeps the passed ParentOrganisation even if the two
                // disagree.
                if (hosp.HealthOrganisationID != null && hosp.ParentOrganisation == null)
                {
                    hosp.ParentOrganisation = _organisations.FirstOrDefault(t => t.Id == hosp.HealthOrganisationID);
                }
                _hospitals.Add(hosp);
            }
        }

        public IList<HealthOrganisationViewModel> HealthOrganisations()
        {
            if (_organisations == null)
            {
                _organisations = new List<HealthOrganisationViewModel>();
                _organisations.Add(new HealthOrganisationViewModel() { Id = BaseViewModel.NewId(), OrganisationName = "Alfred Health" });
                _organisations.Add(new HealthOrganisationViewModel() { Id = BaseViewModel.NewId(), OrganisationName = "Southern Health" });
            }
            return _organisations;
        }

        /// <summary>
        /// Hospitals whose ParentOrganisation is the replaced object keep pointing at that old
        /// object; only their HealthOrganisationID still matches the new one.
        /// </summary>
        public void Update(List<HealthOrganisationViewModel> changed)
        {
            foreach (HealthOrganisationViewModel changedOrganisation in changed)
            {
                var existing = HealthOrganisations().FirstOrDefault(t => t.Id == changedOrganisation.Id);
                int index = _organisations.IndexOf(existing);
                if (index > -1)
                {
                    _organisations[index] = changedOrganisation;
                }
            }
        }

        public void Add(List<HealthOrganisationViewModel> added)
        {
            foreach (HealthOrganisationViewModel organisation in added)
            {
                // Any Id on the incoming organisation is replaced before it is stored.
                organisation.Id = BaseViewModel.NewId();
                _organisations.Add(organisation);
            }
        }
        #endregion IAdminData Members
    }
}
