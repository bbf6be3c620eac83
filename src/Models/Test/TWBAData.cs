/*
 * Keeps work-based assessments and their types in memory, in static lists that every TWBAData
 * instance shares for the life of the process. The first construction seeds four assessment types
 * and one assessment per type for the first active trainee, read through DataManager. The add,
 * update and delete methods change the shared lists in place. The query methods filter them, and
 * the assessor query narrows trainees to those who share a hospital with the assessor.
 */
using ProjectXEDWeb.Models.Interface;
using ProjectXEDWeb.ViewModels;
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.WBA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace ProjectXEDWeb.Models.Test
{
  public  class TWBAData : IWBAData
    {
        /// <summary>
        /// Static, so it is filled once and then reused by each later instance.
        /// </summary>
        static IList<WBAAssesmentTypeViewModel> _assessmentTypes;

        static IList<WBAAssessmentViewModel> _assessments;

        public TWBAData()
        {
            // The null checks make seeding happen only on the first construction; later instances
            // reuse the same lists.
            if (_assessmentTypes == null)
            {
                _assessmentTypes = new List<WBAAssesmentTypeViewModel>
                {
                    new WBAAssesmentTypeViewModel { Id = BaseViewModel.NewId(), TypeName = "DOPs" },
                    new WBAAssesmentTypeViewModel { Id = BaseViewModel.NewId(), TypeName = "Mini_CEX" },
                    new WBAAssesmentTypeViewModel { Id = BaseViewModel.NewId(), TypeName = "CbD" },
                    new WBAAssesmentTypeViewModel { Id = BaseViewModel.NewId(), TypeName = "Shift Report" },
                };
            }

            if (_assessments == null)
            {
                var activeUsers = new DataManager().AdminData.ActiveTrainees();

                // The seed reads this trainee's Id, so at least one active trainee must exist when
                // the lists are first filled.
                var user = activeUsers.FirstOrDefault();

                _assessments = new List<WBAAssessmentViewModel>();

                foreach (var item in _assessmentTypes)
                {
                    // Each of the four types yields one assessment starting a day from now and
                    // lasting 30 minutes, so the seed holds four entries for the same trainee.
                    _assessments.Add(new WBAAssessmentViewModel
                    {
                        Id = BaseViewModel.NewId(),
                        AssessmentType = item,
                        AssessmentTypeID = item.Id,
                        AssessmentTypeName = item.TypeName,
                        StartTime = DateTime.Now.AddDays(1),
                        EndTime = DateTime.Now.AddDays(1).AddMinutes(30),
                        Subject = item.TypeName,
                        TraineeId = user.Id,
                        Trainee = user,
                        Notes = "HELLOW WORD"
                    });
                }
            }
        }

        public void Add(WBAAssessmentViewModel wba)
        {
            Add(new List<WBAAssessmentViewModel> { wba });
        }

        public void Add(IList<WBAAssessmentViewModel> wba)
        {
            var trainees = new DataManager().AdminData.ActiveTrainees();
            foreach (var item in wba)
            {
                // Only items that have a TraineeId but no Trainee are filled in; if the Id matches
                // no active trainee, Trainee stays null and the item is still added.
                if (item.Trainee == null && item.TraineeId != null)
                {
                    item.Trainee = trainees.FirstOrDefault(t => t.Id == item.TraineeId);
                }
                _assessments.Add(item);
            }
        }

        public IList<WBAAssessmentViewModel> GetTraineeWBA(object traineeId)
        {
            // The static object.Equals handles a null TraineeId or a null argument without
            // throwing.
            return _assessments.Where(t => object.Equals(t.TraineeId,traineeId)).ToList();
        }

        public IList<WBAAssessmentViewModel> GetTraineeWBAByAssessor(object assessorId)
        {
            var manager = new DataManager();
            var traineeUsers = manager.AdminData.ActiveTrainees();

            // The assessor is found by comparing each Id to assessorId.ToString(), ignoring case.
            var assessor = manager.AdminData.ActiveAssessors().Where(t => string.Equals(t.Id, assessorId.ToString(), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            // A trainee is kept when any of their hospitals has an Id in the assessor's hospital
            // list. For example, a trainee at hospitals A and B and an assessor at B and C share
            // B, so that trainee's assessments are returned.
            var restrictedUsers = traineeUsers.Where(x => x.HospitalList.Any(y => assessor.HospitalList.Any(z => z.Id == y.Id)));


            return _assessments.Where(t => restrictedUsers.Any(x => x.Id == t.TraineeId)).ToList();

        }

        public IList< WBAAssessmentViewModel> GetAllTraineeWBA()
        {
            // Returns the shared list itself, so changes the caller makes to it change the stored
            // assessments.
            return _assessments;
        }

        public void Update(WBAAssessmentViewModel wba)
        {
            if (wba == null)
                return;

            // Matches by Id. The old entry is removed and the new one appended, so an updated
            // assessment moves to the end of the list; an unknown Id is ignored.
            var existing = _assessments.FirstOrDefault(t => t.Id == wba.Id);

            if(existing != null)
            {
                _assessments.Remove(existing);
                _assessments.Add(wba);
            }
        }

        public void Update(IList<WBAAssessmentViewModel> wba)
        {
            foreach (var item in wba)
            {
                Update(item);
            }
        }

        public IList<WBAAssesmentTypeViewModel> GetWBATypes()
        {
            return _assessmentTypes;
        }


        public void Delete(WBAAssessmentViewModel wba)
        {
            // List.Remove uses the item's equality and removes only the first match; an item not
            // in the list is ignored.
            _assessments.Remove(wba);
        }

        public void Delete(IList<WBAAssessmentViewModel> wba)
        {
            foreach (var item in wba)
            {
                Delete(item);
            }
        }
    }
}
