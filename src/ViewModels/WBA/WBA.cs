/*
 * Describes an assessment booking and its type; each link to another record is held both as an id
 * and as an optional attached object, with AssessmentTypeName alongside.
 */
using System;
using ProjectXEDWeb.ViewModels.Account;

namespace ProjectXEDWeb.ViewModels.WBA
{
    /// <summary>
    /// A workplace-based assessment booked by a trainee.
    /// </summary>
    public class WBAAssessmentViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public WBAAssesmentTypeViewModel AssessmentType { get; set; }
        public string AssessmentTypeID { get; set; }
        public string AssessmentTypeName { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public string Notes { get; set; }
        public UserAccountViewModel Trainee { get; set; }
        public string TraineeId { get; set; }
    }

    public class WBAAssesmentTypeViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public string TypeName { get; set; }
    }
}
