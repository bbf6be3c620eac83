using System.Collections.Generic;
using ProjectXEDWeb.ViewModels.Organisation;

namespace ProjectXEDWeb.ViewModels.Admin
{
    /// <summary>
    /// An account with the hospitals it works at; HospitalList is never null on a new one.
    /// </summary>
    public class UserViewModel : ProjectXEDWeb.ViewModels.Account.UserAccountViewModel
    {
        public UserViewModel()
        {
            HospitalList = new List<HospitalViewModel>();
        }

        public List<HospitalViewModel> HospitalList { get; set; }
    }
}
