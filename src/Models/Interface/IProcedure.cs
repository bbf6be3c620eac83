/*
 * Declares procedure data access: trainee procedure records by trainee, by assessor or all, an
 * export variant by trainee, batch add, update and delete, and the procedure list.
 */
using ProjectXEDWeb.ViewModels.Procedure;
using System;
using System.Collections.Generic;

namespace ProjectXEDWeb.Models.Interface
{
    interface IProcedure
    {
        IList<ProcedureTraineeViewModel> ProceduresByTrainee(Object traineeId);
        IList<ProcedureTraineeViewModel> ProceduresByTraineeForExport(Object traineeId);
        IList<ProcedureTraineeViewModel> ProceduresByAssessor(Object assessorId);        
        IList<ProcedureTraineeViewModel> ProcedureTraineesAll();
        void Add(List<ProcedureTraineeViewModel> added);
        void Update(List<ProcedureTraineeViewModel> changed);
        void Delete(List<ProcedureTraineeViewModel> deleted);
        IList<ProcedureViewModel> Procedures();
    }
}
