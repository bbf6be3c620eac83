/*
 * Declares the assessment storage used by WBAController: single or batch add, update and delete,
 * lookups by trainee, by assessor or all, and the assessment type list.
 */
using System.Collections.Generic;
using ProjectXEDWeb.ViewModels.WBA;

namespace ProjectXEDWeb.Models.Interface
{
    interface IWBAData
    {
        void Add(WBAAssessmentViewModel wba);
        void Add(IList<WBAAssessmentViewModel> wba);
        void Update(WBAAssessmentViewModel wba);
        void Update(IList<WBAAssessmentViewModel> wba);
        void Delete(WBAAssessmentViewModel wba);
        void Delete(IList<WBAAssessmentViewModel> wba);
        IList<WBAAssessmentViewModel> GetTraineeWBA(object traineeId);
        IList<WBAAssessmentViewModel> GetTraineeWBAByAssessor(object assessorId);
        IList<WBAAssessmentViewModel> GetAllTraineeWBA();
        IList<WBAAssesmentTypeViewModel> GetWBATypes();
    }
}
