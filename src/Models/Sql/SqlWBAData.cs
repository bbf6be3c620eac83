/*
 * Stores and reads WBA assessment records and lists WBA types through the Entity Framework
 * context, converting to and from view models by implicit casts. Each method opens and disposes
 * its own context, so returned lists are detached. Add, Update and Delete each have a single and a
 * list form, and the list forms save every item in one SaveChanges call. GetTraineeWBAByAssessor
 * limits results to trainees who share an active hospital link with the assessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Models.Interface;
using ProjectXEDWeb.Models.Sql.Data;
using ProjectXEDWeb.ViewModels;
using ProjectXEDWeb.ViewModels.Procedure;
using ProjectXEDWeb.ViewModels.WBA;

namespace ProjectXEDWeb.Models.Sql
{
    public class SqlWBAData : IWBAData
    {
        public void Add(WBAAssessmentViewModel wba)
        {
            using (var db = new ProjectXEDContext())
            {
                // The caller's object gets a new Id and creation time before the Add call converts
                // it to an entity.
                wba.Id = BaseViewModel.NewId();
                wba.CreatedAt = DateTimeOffset.UtcNow;
                db.WBAAssessments.Add(wba);
                db.SaveChanges();
            }
        }

        public void Add(IList<WBAAssessmentViewModel> wba)
        {
            using (var db = new ProjectXEDContext())
            {
                // Ids and times go on the view models first so the converted entities below carry
                // them.
                foreach (var assessment in wba)
                {
                    assessment.Id = BaseViewModel.NewId();
                    assessment.CreatedAt = DateTimeOffset.UtcNow;
                }
                // ToList copies the list so ConvertAll is available for any IList input.
                db.WBAAssessments.AddRange(wba.ToList().ConvertAll(x => (WBAAssessment) x));
                db.SaveChanges();
            }
        }


        public IList<WBAAssessmentViewModel> GetTraineeWBA(object traineeId)
        {
            using (var db = new ProjectXEDContext())
            {
                return db.WBAAssessments.Where(t => t.TraineeId.Equals(traineeId.ToString())).ToList()
                    .ConvertAll(x => (WBAAssessmentViewModel) x);
            }
        }



        public IList<WBAAssessmentViewModel> GetTraineeWBAByAssessor(object assessorId)
        {

            using (var db = new ProjectXEDContext())
            {
                // Id match ignores case. If no account matches, assessor is null and reading its
                // hospitals below fails.
                var assessor = db.UserAccounts.Where(t => t.Id.Equals(assessorId.ToString(),StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                // The hospital ids are materialised so the next query can send them to SQL as a
                // list for Contains.
                var hospitalIds = assessor.Hospitals.Select(z => z.Id).ToList();
                // Users with an active link to at least one of the assessor's hospitals; the
                // assessor is included if they have any hospital. Still a query, not yet executed.
                var restrictedUsers =
                    db.UserAccounts.Where(x => x.HospitalUserAccounts.Any(y => y.Active && hospitalIds.Contains(y.HospitalId)));

                // restrictedUsers is inlined here, so one SQL query runs at ToList. Example:
                // assessor at hospitals A and B; a trainee with an active link to B is returned,
                // one linked only inactively to A is not.
                return
                    db.WBAAssessments.Where(t => restrictedUsers.Any(x => x.Id == t.TraineeId))
                    .ToList()
                    .ConvertAll(x => (WBAAssessmentViewModel) x);



            }


        }
        public IList<WBAAssessmentViewModel> GetAllTraineeWBA()
        {
            using (var db = new ProjectXEDContext())
            {
                return db.WBAAssessments.ToList()
                    .ConvertAll(x => (WBAAssessmentViewModel)x);
            }
        }

        public void Update(WBAAssessmentViewModel wba)
        {
            using (var db = new ProjectXEDContext())
            {
                // An unknown id finds no stored row, and Entry throws.
                var stored = db.WBAAssessments.Find(wba.Id);
                try
                {
                    // SetValues copies same-named properties from the view model onto the tracked
                    // row, and SaveChanges writes only the values that changed.
                    db.Entry(stored).CurrentValues.SetValues(wba);
                }
                catch (Exception e)
                {
                    throw e;
                }
                db.SaveChanges();
            }
        }

        public void Update(IList<WBAAssessmentViewModel> wba)
        {
            using (var db = new ProjectXEDContext())
            {
                foreach (var assessment in wba)
                {
                    // A missing id makes Entry throw before SaveChanges, so none of the list's
                    // changes are stored.
                    var stored = db.WBAAssessments.Find(assessment.Id);
                    try
                    {
                        db.Entry(stored).CurrentValues.SetValues(assessment);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }

                db.SaveChanges();
            }
        }

        /// <summary>
        /// All types, with no filter or ordering applied.
        /// </summary>
        public IList<WBAAssesmentTypeViewModel> GetWBATypes()
        {
            using (var db = new ProjectXEDContext())
            {
               return db.WBAAssessmentTypes.ToList().ConvertAll(x => (WBAAssesmentTypeViewModel) x);
            }
        }

        public void Delete(WBAAssessmentViewModel wba)
        {
            using (var db = new ProjectXEDContext())
            {
                // The stored row is removed, found by the assessment's Id.
                db.WBAAssessments.Remove(db.WBAAssessments.Find(wba.Id));
                db.SaveChanges();
            }
        }

        public void Delete(IList<WBAAssessmentViewModel> wba)
        {
            using (var db = new ProjectXEDContext())
            {
                foreach (var assessment in wba)
                {
                    // An id with no row passes null to Remove, which throws, so none of the batch
                    // is removed.
                    db.WBAAssessments.Remove(db.WBAAssessments.Find(assessment.Id));
                }
                db.SaveChanges();
            }
        }
    }
}
