/*
 * Drives the grid endpoints with DataManager queries (filters, search, sort, skip and take) and
 * with batch updates, then reads the JSON back through Site.Grid or Site.Rows. All tests share the
 * static in-memory data, so rows added by one test remain for the others. For that reason,
 * assertions compare against fresh reads of the data or against newly added rows instead of fixed
 * totals. Controllers are created per role with Site.As, and several tests check that a batch sent
 * by one role leaves untouched the rows it does not own. Entry and Changed build procedure rows
 * with a fixed procedure and a marker hospital value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ProjectXEDWeb.Controllers;
using ProjectXEDWeb.Models.Test;
using ProjectXEDWeb.ViewModels;
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.Procedure;
using ProjectXEDWeb.ViewModels.WBA;
using Syncfusion.JavaScript;
using Xunit;

namespace ProjectXEDWeb.Tests
{
    public class GridTests
    {
        [Fact]
        public void AdminGridFiltersSortsPagesAndCountsTheMatches()
        {
            var query = new DataManager
            {
                Where = new List<WhereFilter>
                {
                    new WhereFilter
                    {
                        // This complex OR filter matches the admin and the assessor; the sort,
                        // Skip = 1 and Take = 1 should then leave only one of them.
                        IsComplex = true,
                        Condition = "or",
                        Predicates = new List<WhereFilter>
                        {
                            new WhereFilter { Field = "Email", Operator = "equal", Value = Site.Admin },
                            new WhereFilter { Field = "Email", Operator = "equal", Value = Site.Assessor }
                        }
                    }
                },
                Sorted = new List<Sort> { new Sort { Name = "FirstName", Direction = "descending" } },
                Skip = 1,
                Take = 1
            };

            // count is expected to report the 2 matches before paging, while result holds only the
            // single paged row.
            BatchDataResult grid = Site.Grid(new AdminController().As(Site.Admin).BatchAssessorsDataSource(query));

            Assert.Equal(Site.Admin, Assert.Single(grid.result.Cast<UserViewModel>()).Email);
            Assert.Equal(2, grid.count);
        }

        [Fact]
        public void EveryLoggedProcedureGridListsEveryRowWhenNotPaged()
        {
            // An empty DataManager has no Take, so every row should come back and count should
            // equal the number of rows returned.
            var grid = (HomeController.DataResult)((JsonResult)new HomeController().As(Site.Admin).BatchDataSource(new DataManager())).Data;

            Assert.NotEqual(0, grid.count);
            Assert.Equal(grid.count, grid.result.Cast<object>().Count());
        }

        [Fact]
        public void WhereFilterValuesArriveAsTextAndCompareAsThePropertysType()
        {
            // Every filter value arrives as a string. "true" must be compared as the bool Trainee,
            // "lastname" must still resolve to LastName, and IgnoreCase lets "USERS" match; the
            // test expects all three filters to hold together for exactly one inactive account.
            var query = new DataManager
            {
                Where = new List<WhereFilter>
                {
                    new WhereFilter { Field = "Trainee", Operator = "equal", Value = "true" },
                    new WhereFilter { Field = "lastname", Operator = "contains", Value = "USERS", IgnoreCase = true },
                    new WhereFilter { Field = "FirstName", Operator = "startswith", Value = "Trainee" }
                }
            };

            BatchDataResult grid = Site.Grid(new AdminController().As(Site.Admin).BatchInactiveUsersDataSource(query));

            Assert.Equal("test@users.example", Assert.Single(grid.result.Cast<UserViewModel>()).Email);
            Assert.Equal(1, grid.count);
        }

        [Fact]
        public void ProcedureGridSearchesSortsByLabelAndCountsTheMatches()
        {
            // The search looks for "airway" in the label ignoring case, but the sort names
            // ProcedureID. The expected list sorts by label, so the test expects a ProcedureID
            // sort to order rows by their labels.
            var query = new DataManager
            {
                Search = new List<SearchFilter> { new SearchFilter { Fields = new List<string> { "ProcedureLabel" }, Key = "airway", IgnoreCase = true } },
                Sorted = new List<Sort> { new Sort { Name = "ProcedureID", Direction = "descending" } }
            };
            // The expected list is built separately from the data layer with a current-culture
            // descending order, which is the order the grid's sort must reproduce.
            string[] expected = new TProcedure().ProceduresByTrainee(Site.Account(Site.Trainee).Id)
                .Where(p => p.ProcedureLabel.IndexOf("airway", StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(p => p.ProcedureLabel).OrderByDescending(l => l, StringComparer.CurrentCulture).ToArray();

            BatchDataResult grid = Site.Grid(new ProcedureController().As(Site.Trainee).BatchMyProcedureTraineeDataSource(query));

            // NotEmpty keeps the test from passing vacuously when no label contains "airway".
            Assert.NotEmpty(expected);
            Assert.Equal(expected, grid.result.Cast<ProcedureTraineeViewModel>().Select(p => p.ProcedureLabel));
            Assert.Equal(expected.Length, grid.count);
        }

        [Fact]
        public void TraineeBatchLeavesOtherTraineesRowsAndApprovedRowsAlone()
        {
            var data = new TProcedure();
            string traineeId = Site.Account(Site.Trainee).Id;
            // Four entries are added: two open entries of the trainee, one already approved entry,
            // and one belonging to the admin.
            ProcedureTraineeViewModel open = Entry(traineeId, false), doomed = Entry(traineeId, false),
                approved = Entry(traineeId, true), others = Entry(Site.Account(Site.Admin).Id, false);
            data.Add(new List<ProcedureTraineeViewModel> { open, doomed, approved, others });

            // The approved row and the admin's row appear in both the changed and the deleted
            // lists, and the trainee's batch must ignore them both ways. The open row is changed
            // and the doomed row is deleted.
            new ProcedureController().As(Site.Trainee).BatchMyProcedureTraineeUpdate(
                new List<ProcedureTraineeViewModel> { Changed(open), Changed(approved), Changed(others) },
                null,
                new List<ProcedureTraineeViewModel> { Changed(doomed), Changed(approved), Changed(others) });

            IList<ProcedureTraineeViewModel> stored = data.ProcedureTraineesAll();
            // The "changed" marker shows that the update reached the trainee's own open row.
            Assert.Equal("changed", stored.Single(p => p.Id == open.Id).CompletedAtHospitalID);
            Assert.DoesNotContain(stored, p => p.Id == doomed.Id);
            // Assert.Same shows that the approved row and the admin's row are still the very
            // objects that were added, neither replaced nor removed.
            Assert.Same(approved, stored.Single(p => p.Id == approved.Id));
            Assert.Same(others, stored.Single(p => p.Id == others.Id));
        }

        [Fact]
        public void AssessorGridListsTheEntriesAssignedToTheAssessor()
        {
            string assessorId = Site.Account(Site.Assessor).Id, traineeId = Site.Account(Site.Trainee).Id;
            // The trainee submits an entry naming the assessor as its trainee. The checks below
            // find it under the trainee and find no row with the assessor as trainee, so the
            // trainee's batch is expected to overwrite TraineeID with the signed-in trainee.
            new ProcedureController().As(Site.Trainee).BatchMyProcedureTraineeUpdate(null,
                new List<ProcedureTraineeViewModel> { new ProcedureTraineeViewModel { ProcedureID = new TProcedure().Procedures()[3].Id, AssessorID = assessorId, TraineeID = assessorId } }, null);
            // The assessor adds an entry for the trainee through the assessor's own batch
            // endpoint.
            new ProcedureController().As(Site.Assessor).BatchAssessorProcedureTraineeUpdate(null,
                new List<ProcedureTraineeViewModel> { new ProcedureTraineeViewModel { ProcedureID = new TProcedure().Procedures()[4].Id, AssessorID = assessorId, TraineeID = traineeId } }, null);

            BatchDataResult grid = Site.Grid(new ProcedureController().As(Site.Assessor).BatchAssessorProcedureTraineeDataSource(new DataManager()));

            ProcedureTraineeViewModel[] rows = grid.result.Cast<ProcedureTraineeViewModel>().ToArray();
            Assert.Contains(rows, p => p.TraineeID == traineeId && p.ProcedureID == new TProcedure().Procedures()[3].Id);
            Assert.Contains(rows, p => p.TraineeID == traineeId && p.ProcedureID == new TProcedure().Procedures()[4].Id);
            Assert.DoesNotContain(rows, p => p.TraineeID == assessorId);
            // Every listed row names this assessor, and count matches the unpaged number of rows.
            Assert.All(rows, p => Assert.Equal(assessorId, p.AssessorID));
            Assert.Equal(rows.Length, grid.count);
        }

        [Fact]
        public void AdminSavesChangedHospitalsAndOrganisations()
        {
            var admin = new AdminController().As(Site.Admin);
            var hospital = new TAdminData().ActiveHospitals()[1];
            var organisation = new TAdminData().HealthOrganisations()[1];

            // Each update goes through the changed list only. The hospital keeps its organisation
            // Id, so it still appears in the list fetched for that organisation.
            admin.BatchHospitalUpdate(new List<ViewModels.Organisation.HospitalViewModel> { new ViewModels.Organisation.HospitalViewModel { Id = hospital.Id, HealthOrganisationID = hospital.HealthOrganisationID, HospitalName = "Renamed Hospital" } }, null, null);
            admin.BatchOrganisationUpdate(new List<ViewModels.Organisation.HealthOrganisationViewModel> { new ViewModels.Organisation.HealthOrganisationViewModel { Id = organisation.Id, OrganisationName = "Renamed Health" } }, null, null);

            // The hospital grid is filtered by the organisation Id passed as the second argument.
            var hospitals = Site.Grid(admin.BatchHospitalDataSource(new DataManager(), hospital.HealthOrganisationID)).result.Cast<ViewModels.Organisation.HospitalViewModel>();
            var organisations = Site.Grid(admin.BatchOrganisationDataSource(new DataManager())).result.Cast<ViewModels.Organisation.HealthOrganisationViewModel>();
            Assert.Equal("Renamed Hospital", hospitals.Single(h => h.Id == hospital.Id).HospitalName);
            Assert.Equal("Renamed Health", organisations.Single(o => o.Id == organisation.Id).OrganisationName);
        }

        [Fact]
        public void TraineeBooksChangesAndRemovesAnAssessmentThroughBatch()
        {
            var wba = new WBAController().As(Site.Trainee);
            WBAAssesmentTypeViewModel type = new TWBAData().GetWBATypes()[1];
            // A fixed start time makes the moved start exact to compare.
            var start = new DateTime(2026, 12, 20, 9, 0, 0);

            // An insert sends a single Value with no trainee. The row read back must carry the
            // signed-in trainee's Id.
            wba.Batch(new EditParams { Action = "insert", Value = new WBAAssessmentViewModel { Subject = "Booked", AssessmentTypeID = type.Id, AssessmentTypeName = type.TypeName, StartTime = start, EndTime = start.AddHours(1) } });
            WBAAssessmentViewModel booked = Site.Rows<WBAAssessmentViewModel>(wba.GetData()).Single(a => a.Subject == "Booked");
            // An update replaces the row found by Id with the new subject and times.
            wba.Batch(new EditParams { Action = "update", Value = new WBAAssessmentViewModel { Id = booked.Id, Subject = "Moved", AssessmentTypeID = type.Id, StartTime = start.AddDays(1), EndTime = start.AddDays(1) } });
            WBAAssessmentViewModel moved = Site.Rows<WBAAssessmentViewModel>(wba.GetData()).Single(a => a.Id == booked.Id);
            // A remove identifies the row by Key alone.
            wba.Batch(new EditParams { Action = "remove", Key = booked.Id });
            // A batch insert sends rows without Ids. Ids are expected to be assigned, giving two
            // distinct rows that can be found by subject.
            wba.Batch(new EditParams { Action = "batch", Added = new List<WBAAssessmentViewModel> { new WBAAssessmentViewModel { Subject = "First" }, new WBAAssessmentViewModel { Subject = "Second" } } });
            WBAAssessmentViewModel[] pair = Site.Rows<WBAAssessmentViewModel>(wba.GetData()).Where(a => a.Subject == "First" || a.Subject == "Second").ToArray();
            // The changes send only the Id and the new subject.
            wba.Batch(new EditParams { Action = "batch", Changed = pair.Select(a => new WBAAssessmentViewModel { Id = a.Id, Subject = a.Subject + " moved" }).ToList() });

            Assert.Equal(Site.Account(Site.Trainee).Id, booked.TraineeId);
            Assert.Equal("Moved", moved.Subject);
            Assert.Equal(start.AddDays(1), moved.StartTime);
            Assert.DoesNotContain(Site.Rows<WBAAssessmentViewModel>(wba.GetData()), a => a.Id == booked.Id);
            // Exactly two rows confirms that the batch insert added each row once.
            Assert.Equal(2, pair.Length);
            Assert.Equal(new[] { "First moved", "Second moved" }, Site.Rows<WBAAssessmentViewModel>(wba.GetData()).Where(a => pair.Any(p => p.Id == a.Id)).Select(a => a.Subject).OrderBy(s => s));
        }

        [Fact]
        public void OnlyReviewersSaveAssessmentsAndOnlyThoseTheirGridLists()
        {
            string traineeId = Site.Account(Site.Trainee).Id;
            WBAAssessmentViewModel row = new TWBAData().GetTraineeWBA(traineeId).First();
            // edit builds a one-row list that targets an existing assessment of the trainee; it is
            // used as both the changed and the added list.
            Func<string, List<WBAAssessmentViewModel>> edit = subject => new List<WBAAssessmentViewModel> { new WBAAssessmentViewModel { Id = row.Id, TraineeId = traineeId, Subject = subject } };

            // The trainee's batch is expected to change and add nothing.
            new WBAController().As(Site.Trainee).BatchUsersUpdate(edit("Forged"), edit("Forged"), null);
            // The assessor's batch applies the change and also adds a row, despite being sent the
            // same Id.
            new WBAController().As(Site.Assessor).BatchUsersUpdate(edit("Reviewed"), edit("Added"), null);

            IList<WBAAssessmentViewModel> rows = new TWBAData().GetTraineeWBA(traineeId);
            Assert.DoesNotContain(rows, a => a.Subject == "Forged");
            Assert.Equal("Reviewed", rows.Single(a => a.Id == row.Id).Subject);
            // The added row received a new Id even though it was sent with row.Id, so it did not
            // overwrite the existing row.
            Assert.NotEqual(row.Id, rows.Single(a => a.Subject == "Added").Id);
        }

        [Fact]
        public void AssessorSeesTheAssessmentsOfTraineesAtTheirHospitals()
        {
            // This unfiltered query for the assessor is expected to equal, in the same order, all
            // assessments of the seeded trainee.
            var rows = Site.Grid(new WBAController().As(Site.Assessor).BatchTraineesDataSource(new DataManager())).result.Cast<WBAAssessmentViewModel>().ToArray();

            Assert.NotEmpty(rows);
            Assert.Equal(new TWBAData().GetTraineeWBA(Site.Account(Site.Trainee).Id).Select(a => a.Id), rows.Select(a => a.Id));
        }

        [Fact]
        public void NewEntriesShowTheirTraineeAssessorAndHospital()
        {
            var assessor = Site.Account(Site.Assessor);
            var hospital = new TAdminData().ActiveHospitals()[3];
            var procedures = new ProcedureController().As(Site.Trainee);
            string procedure = new TProcedure().Procedures()[7].Id;
            // added is complete, while changed names only the procedure, so it starts with no
            // assessor or hospital.
            var added = new ProcedureTraineeViewModel { ProcedureID = procedure, AssessorID = assessor.Id, CompletedAtHospitalID = hospital.Id };
            var changed = new ProcedureTraineeViewModel { ProcedureID = procedure };
            // The trainee books an assessment so the assessor's view can be checked for the
            // trainee's name.
            new WBAController().As(Site.Trainee).Batch(new EditParams { Action = "insert", Value = new WBAAssessmentViewModel { Subject = "Named", StartTime = DateTime.Today, EndTime = DateTime.Today } });
            // Both entries are added in one batch. The test then reads changed.Id and
            // changed.TraineeID from the same object, so it relies on them being present on the
            // passed instance after the call.
            procedures.BatchMyProcedureTraineeUpdate(null, new List<ProcedureTraineeViewModel> { added, changed }, null);
            // This second batch supplies the assessor and hospital for changed, so both entries
            // should now carry those names.
            procedures.BatchMyProcedureTraineeUpdate(new List<ProcedureTraineeViewModel> { new ProcedureTraineeViewModel { Id = changed.Id, ProcedureID = procedure, TraineeID = changed.TraineeID, AssessorID = assessor.Id, CompletedAtHospitalID = hospital.Id } }, null, null);

            var booked = Site.Grid(new WBAController().As(Site.Assessor).BatchTraineesDataSource(new DataManager())).result.Cast<WBAAssessmentViewModel>().Single(a => a.Subject == "Named");
            // The search runs across the derived AssessorName and HospitalName fields, using the
            // hospital's name as the key.
            var search = new DataManager { Search = new List<SearchFilter> { new SearchFilter { Fields = new List<string> { "AssessorName", "HospitalName" }, Key = hospital.HospitalName } } };
            var found = Site.Grid(procedures.BatchMyProcedureTraineeDataSource(search)).result.Cast<ProcedureTraineeViewModel>();

            // The assessor's grid is expected to attach the trainee's account to each assessment.
            Assert.Equal(Site.Account(Site.Trainee).LastName, booked.Trainee.LastName);
            Assert.Equal(new[] { added.Id, changed.Id }, found.Select(p => p.Id));
            // AssessorName is expected to be the first name, a space, and the last name.
            Assert.All(found, p => Assert.Equal(assessor.FirstName + " " + assessor.LastName, p.AssessorName));
        }

        private static ProcedureTraineeViewModel Entry(string traineeId, bool approved)
        {
            // The Id is assigned up front so each row can be found after the batch; the procedure
            // is fixed.
            return new ProcedureTraineeViewModel { Id = BaseViewModel.NewId(), ProcedureID = new TProcedure().Procedures()[5].Id, TraineeID = traineeId, AssessorApproved = approved };
        }

        private static ProcedureTraineeViewModel Changed(ProcedureTraineeViewModel entry)
        {
            // Keeps the Id, procedure and trainee and sets the hospital to the literal "changed",
            // leaving AssessorApproved false, so an applied update shows up through that marker.
            return new ProcedureTraineeViewModel { Id = entry.Id, ProcedureID = entry.ProcedureID, TraineeID = entry.TraineeID, CompletedAtHospitalID = "changed" };
        }
    }
}
