/*
 * A hospital and the health organisation it belongs to; a hospital holds both the parent's key in
 * HealthOrganisationID and, when loaded, the parent object itself.
 */
namespace ProjectXEDWeb.ViewModels.Organisation
{
    public class HospitalViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public string HospitalName { get; set; }
        public string HealthOrganisationID { get; set; }
        public HealthOrganisationViewModel ParentOrganisation { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
    }

    public class HealthOrganisationViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public string OrganisationName { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
    }
}
