using System;
using ProjectXEDWeb.ViewModels.Account;
using ProjectXEDWeb.ViewModels.Organisation;

namespace ProjectXEDWeb.ViewModels.Procedure
{
    public class ProcedureViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public string ProcedureSkill { get; set; }
        public string IDCode { get; set; }
        public string Category { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// For IDCode "A1" and ProcedureSkill "Airway Intubation" this gives "A1 - Airway Intubation".
        /// </summary>
        public string Label { get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} - {1}", this.IDCode, this.ProcedureSkill).Trim(); } }
    }

    /// <summary>
    /// A procedure a trainee did. The read-through properties show the attached objects and are
    /// empty where an object is not attached, whatever its id says.
    /// </summary>
    public class ProcedureTraineeViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public ProcedureViewModel Procedure { get; set; }
        public string ProcedureID { get; set; }
        public UserAccountViewModel Trainee { get; set; }
        public string TraineeID { get; set; }
        public UserAccountViewModel Assessor { get; set; }
        public string AssessorID { get; set; }
        public HospitalViewModel CompletedAtHospital { get; set; }
        public string CompletedAtHospitalID { get; set; }
        public DateTimeOffset? CompletedOn { get; set; }
        public bool AssessorApproved { get; set; }

        public string ProcedureLabel { get { return this.Procedure == null ? string.Empty : this.Procedure.Label; } }
        public string ProcedureCategory { get { return this.Procedure == null ? string.Empty : this.Procedure.Category; } }
        public string HospitalName { get { return this.CompletedAtHospital == null ? string.Empty : this.CompletedAtHospital.HospitalName; } }
        public string AssessorName { get { return this.Assessor == null ? string.Empty : (this.Assessor.FirstName + " " + this.Assessor.LastName).Trim(); } }
    }
}
