/*
 * Reads and writes the procedure catalogue and per-trainee procedure records through the Entity
 * Framework context, converting between entities and view models by implicit casts. Each method
 * opens its own context and disposes it before returning, so the lists it hands back are detached.
 * Records marked AssessorApproved are protected: Update skips them and Delete leaves them in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Models.Interface;
using ProjectXEDWeb.ViewModels;
using ProjectXEDWeb.ViewModels.Procedure;


namespace ProjectXEDWeb.Models.Sql
{
    public class SqlProcedure : IProcedure
    {
        public IList<ProcedureViewModel> Procedures()
        {
            using (var db = new Data.ProjectXEDContext())
            {
                // ToList runs the query first, so the conversion to view models happens in memory;
                // List.Sort below is not stable, so the ProcedureSkill order need not survive
                // among equal IDCodes.
                var procedures = db.Procedures.OrderBy(p => p.ProcedureSkill).ToList().ConvertAll(p => (ProcedureViewModel) p);
                // Re-sorts the whole list by IDCode after the ProcedureSkill ordering.
                procedures.Sort(Comparer<ProcedureViewModel>.Create((i1, i2) => i1.IDCode.CompareTo(i2.IDCode)));

                

                return procedures;


            }
        }

        public IList<ProcedureTraineeViewModel> ProceduresByAssessor(object assessorId)
        {

            using (var db = new Data.ProjectXEDContext())
            {
                // The id is compared as its ToString text against AssessorId.
                return db.ProcedureTrainees.Where(t => t.AssessorId.Equals(assessorId.ToString())).ToList()
                    .ConvertAll(x => (ProcedureTraineeViewModel) x);
            }
        }

        public IList<ProcedureTraineeViewModel> ProceduresByTrainee(object traineeId)
        {
            using (var db = new Data.ProjectXEDContext())
            {
                return db.ProcedureTrainees.Where(t => t.TraineeId.Equals(traineeId.ToString())).ToList()
                    .ConvertAll(x => (ProcedureTraineeViewModel) x);
            }
        }

        public IList<ProcedureTraineeViewModel> ProceduresByTraineeForExport(object traineeId)
        {

            // Reuses ProceduresByTrainee and sorts the detached list by category in memory.
            return ProceduresByTrainee(traineeId).OrderBy(t => t.ProcedureCategory).ToList();
        }


        public IList<ProcedureTraineeViewModel> ProcedureTraineesAll()
        {
            using (var db = new Data.ProjectXEDContext())
            
            {
                try
                {
                    return db.ProcedureTrainees.ToList().ConvertAll(t => (ProcedureTraineeViewModel) t);
                }
                catch (Exception e)
                {
                    // Any failure while reading yields null rather than a list, so callers must
                    // handle null as well as an empty list.
                    return null;
                }
            }
        }

        public void Add(List<ProcedureTraineeViewModel> added)
        {

            using (var db = new Data.ProjectXEDContext())
            {
                foreach (var add in added)
                {
                    // A fresh Id and creation time overwrite any the caller set, and the caller's
                    // view-model objects are changed too.
                    add.Id = BaseViewModel.NewId();
                    add.CreatedAt = DateTimeOffset.UtcNow;
                    db.ProcedureTrainees.Add(add);
                }
                // One SaveChanges covers the whole list, so if it fails none of the records are
                // stored.
                db.SaveChanges();
            }
        }


        public void Update(List<ProcedureTraineeViewModel> changed)
        {
            using (var db = new Data.ProjectXEDContext())
            {
                foreach (var change in changed)
                {
                    var stored = db.ProcedureTrainees.Find(change.Id);


                    try
                    {

                        // Ids with no row and assessor-approved records are skipped without error.
                        if (stored == null|| stored.AssessorApproved)
                            continue;
                        
                        // The foreign keys are spelled with ID on the view model and Id on the
                        // entity, so they are assigned by hand after SetValues.
                        db.Entry(stored).CurrentValues.SetValues(change);
                       stored.ProcedureId = change.ProcedureID;
                       stored.CompletedAtHospitalId = change.CompletedAtHospitalID;

                        stored.AssessorId = change.AssessorID;

                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                db.SaveChanges();
            }

        }

        public void Delete(List<ProcedureTraineeViewModel> deleted)
        {
            using (var db = new Data.ProjectXEDContext())
            {
                foreach (var delete in deleted)
                {
                    var procedureTrainee =
                        db.ProcedureTrainees.FirstOrDefault(x => x.Id == delete.Id);
                    // Ids with no row and approved records are left alone; every other match is
                    // removed in the single save below.
                    if (procedureTrainee != null && !procedureTrainee.AssessorApproved)
                        db.ProcedureTrainees.Remove(procedureTrainee);
                }
                db.SaveChanges();
            }
        }


    }
}
