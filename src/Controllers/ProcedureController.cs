/*
 * Serves the procedure-training grid. It fills the page's lookup lists, answers the grid's paged
 * data requests, applies its batch edits, and exports procedures to Excel or PDF. Each public data
 * and update action loads a list scoped to the caller and hands it to a shared private helper: the
 * signed-in trainee's rows, the signed-in assessor's rows, or all rows for admins. BatchDataSource
 * filters, searches, sorts and pages that list in memory. BatchProcedureTraineeUpdate applies
 * changes and deletions only when their ids are in that list. The export actions rebuild the grid
 * settings from posted JSON through ConvertGridObject before exporting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.UI;
using Syncfusion.EJ.Export;
using Syncfusion.JavaScript;
using Syncfusion.JavaScript.Models;
using Syncfusion.XlsIO;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Utility;
using Authentication = ProjectXEDWeb.Utility.Authentication;
using ProjectXEDWeb.ViewModels.Procedure;


namespace ProjectXEDWeb.Controllers
{
    /// <summary>
    /// Every action here requires an authenticated user, because the user id that scopes the lists
    /// is read from the current request through GetCurrentUserId(HttpContext).
    /// </summary>
    [Authorize]
    public class ProcedureController : Controller
    {
        // get the procedure list for the dropdowns on the page
        public ActionResult Index()
        {
            // A new DataManager is created in each action, and none is kept on the controller. The
            // view reads the four lists by these ViewBag names.
            var dataManager = new Models.DataManager();
            ViewBag.procedureDataSource = dataManager.ProcedureData.Procedures();
            ViewBag.hospitalDataSource = dataManager.AdminData.ActiveHospitals();
            ViewBag.assessorDataSource = dataManager.AdminData.ActiveAssessors();
            ViewBag.traineeDataSource = dataManager.AdminData.ActiveTrainees();

            return View();
        }

        /// <summary>
        /// This should only display procedures the current user trained on.
        /// </summary>
        public ActionResult BatchMyProcedureTraineeDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            var dataManager = new Models.DataManager();
            // The full row count is passed along so that BatchDataSource can report it when the
            // grid sends no filter or search.
            IList<ProcedureTraineeViewModel> dataSource = dataManager.ProcedureData.ProceduresByTrainee(Authentication.CurrentUser.GetCurrentUserId(HttpContext));
            return BatchDataSource(dm, dataSource, dataSource.Count);
        }

        /// <summary>
        /// This should only display procedures assignet to the logged in assessor
        /// </summary>
        public ActionResult BatchAssessorProcedureTraineeDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            var dataManager = new Models.DataManager();
            IList<ProcedureTraineeViewModel> dataSource = dataManager.ProcedureData.ProceduresByAssessor(Authentication.CurrentUser.GetCurrentUserId(HttpContext));
            return BatchDataSource(dm, dataSource, dataSource.Count);
        }

        /// <summary>
        /// Admins have access to all data. 
        /// </summary>
        public ActionResult BatchAdminProcedureTraineeDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            var dataManager = new Models.DataManager();
            // No user scoping is applied here, so every procedure-trainee row is returned.
            IList<ProcedureTraineeViewModel> dataSource = dataManager.ProcedureData.ProcedureTraineesAll();
            return BatchDataSource(dm, dataSource, dataSource.Count);
        }

        /// <summary>
        /// My Procedure Trainee allows a trainee to create and update their procedures
        /// </summary>
        public ActionResult BatchMyProcedureTraineeUpdate(List<ProcedureTraineeViewModel> changed, List<ProcedureTraineeViewModel> added, List<ProcedureTraineeViewModel> deleted)
        {
            var dataManager = new Models.DataManager();
            IList<ProcedureTraineeViewModel> dataSource = dataManager.ProcedureData.ProceduresByTrainee(Authentication.CurrentUser.GetCurrentUserId(HttpContext));
            // Passing true makes every added row belong to the signed-in trainee, whatever
            // TraineeID the grid sent.
            return BatchProcedureTraineeUpdate(changed, added, deleted, dataSource, true);
        }

        /// <summary>
        /// Allow the assessor to update any outstanding procedures assigned to them
        /// </summary>
        public ActionResult BatchAssessorProcedureTraineeUpdate(List<ProcedureTraineeViewModel> changed, List<ProcedureTraineeViewModel> added, List<ProcedureTraineeViewModel> deleted)
        {
            var dataManager = new Models.DataManager();
            IList<ProcedureTraineeViewModel> dataSource = dataManager.ProcedureData.ProceduresByAssessor(Authentication.CurrentUser.GetCurrentUserId(HttpContext));
            // Passing false lets an assessor add rows for the trainee chosen in the grid. Changes
            // and deletions stay limited to the rows in this assessor's list.
            return BatchProcedureTraineeUpdate(changed, added, deleted, dataSource, false);
        }

        /// <summary>
        /// Allow the admin to delete, add and make updates to procedures
        /// </summary>
        public ActionResult BatchAdminProcedureTraineeUpdate(List<ProcedureTraineeViewModel> changed, List<ProcedureTraineeViewModel> added, List<ProcedureTraineeViewModel> deleted)
        {
            var dataManager = new Models.DataManager();
            IList<ProcedureTraineeViewModel> dataSource = dataManager.ProcedureData.ProcedureTraineesAll();
            return BatchProcedureTraineeUpdate(changed, added, deleted, dataSource, false);
        }

        /// <summary>
        /// The Batch process to allow the datagrid to update, delete or add procedures. Added
        /// procedures are the current user's own where ownEntries is set or no trainee is given.
        /// </summary>
        private ActionResult BatchProcedureTraineeUpdate(List<ProcedureTraineeViewModel> changed, List<ProcedureTraineeViewModel> added, List<ProcedureTraineeViewModel> deleted, IList<ProcedureTraineeViewModel> data, bool ownEntries)
        {
            var dataManager = new Models.DataManager();
            // These are the ids of the caller's scoped list. Rows in changed or deleted whose id
            // is not in this set are dropped, so a request can only edit or delete rows that the
            // list contains.
            var availableIds = new HashSet<string>(data.Select(d => d.Id));

            if (changed != null)
            {
                // Null entries are removed as well. Update is still called when the filtered list
                // ends up empty.
                changed = changed.Where(c => c != null && availableIds.Contains(c.Id)).ToList();
                dataManager.ProcedureData.Update(changed);
            }

            if (deleted != null)
            {
                deleted = deleted.Where(d => d != null && availableIds.Contains(d.Id)).ToList();
                dataManager.ProcedureData.Delete(deleted);
            }

            if (added != null)
            {
                foreach (var item in added)
                {
                    // Any id sent by the client is overwritten, so every added row gets a fresh id
                    // from NewId. Added rows are not checked against availableIds.
                    item.Id = ViewModels.BaseViewModel.NewId();
                    if (ownEntries || string.IsNullOrEmpty(item.TraineeID))
                        item.TraineeID = Authentication.CurrentUser.GetCurrentUserId(HttpContext);
                }
                dataManager.ProcedureData.Add(added);
            }

            // The response is the list loaded before these changes were applied, not a reread of
            // the data after them.
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Applies the grid's query to the in-memory list in a fixed order: where filter, then
        /// search, then sort, then skip and take.
        /// </summary>
        private ActionResult BatchDataSource(Syncfusion.JavaScript.DataManager dm, object dataSource, int dataSourceCount)
        {
            IEnumerable DataSource = dataSource as IEnumerable;

            var result = new BatchDataResult();

            var operation = new Syncfusion.JavaScript.DataSources.DataOperations();


            if (dm.Where != null)
            {
                DataSource = operation.PerformWhereFilter(DataSource, dm.Where, "");
                // The count is taken after filtering but before paging, so the grid receives the
                // total of matching rows. For example, 50 rows with a filter that keeps 20, then
                // skip 10 and take 10, return 10 rows with a count of 20. The cast requires the
                // items to be ProcedureTraineeViewModel.
                dataSourceCount = ((IEnumerable<ProcedureTraineeViewModel>)DataSource).AsQueryable().Count();
            }


            if (dm.Search != null)
            {
                DataSource = operation.PerformSearching(DataSource, dm.Search);
                dataSourceCount = ((IEnumerable<ProcedureTraineeViewModel>)DataSource).AsQueryable().Count();
            }

            if (dm.Sorted != null)
            {
                // this is used to make sure the sort order is correct
                for (int x = 0; x < dm.Sorted.Count; x++)
                {
                    // Sorting on an id column is redirected to its name column, so rows order by
                    // hospital, assessor or procedure name rather than by the id value. The sort
                    // descriptors in dm are renamed in place.
                    if (dm.Sorted[x].Name == "CompletedAtHospitalID")
                    {
                        dm.Sorted[x].Name = "HospitalName";
                    }
                    else if (dm.Sorted[x].Name == "AssessorID")
                    {
                        dm.Sorted[x].Name = "AssessorName";
                    }
                    else if (dm.Sorted[x].Name == "ProcedureID")
                    {
                        dm.Sorted[x].Name = "ProcedureLabel";
                    }
                }

                DataSource = operation.PerformSorting(DataSource, dm.Sorted);
            }

            // A Skip or Take of 0 means that side of paging is not applied.
            if (dm.Skip != 0)
            {
                DataSource = operation.PerformSkip(DataSource, dm.Skip);
            }

            if (dm.Take != 0)
            {
                DataSource = operation.PerformTake(DataSource, dm.Take);
            }

            result.result = DataSource;
            result.count = dataSourceCount;
            return Json(result, JsonRequestBehavior.AllowGet);

        }

        // export to excel currently only works for Trainees
        [ValidateInput(false)]
        public void ExportProcedureTraineeToExcel(string GridModel)
        {
            // ValidateInput(false) turns off ASP.NET request validation for this action, so the
            // posted GridModel JSON is not rejected for markup-like characters.
            var excelExport = new ExcelExport();

            var dataManager = new Models.DataManager();
            // The exported rows are always the signed-in user's trainee procedures, loaded by the
            // export query.
            var dataSource = dataManager.ProcedureData.ProceduresByTraineeForExport(Authentication.CurrentUser.GetCurrentUserId(HttpContext));

            Syncfusion.JavaScript.Models.GridProperties gridProperty = ConvertGridObject(GridModel);

            // The column at position 1 is replaced with one bound to ProcedureLabel. Positions 2
            // and 3 are then given the assessor and hospital lists, which relies on the posted
            // grid model listing its columns in that order.
            gridProperty.Columns.RemoveAt(1);
            gridProperty.Columns.Insert(1, new Column() { Field = "ProcedureLabel" });

            gridProperty.Columns[2].DataSource = dataManager.AdminData.ActiveAssessors();
            gridProperty.Columns[3].DataSource = dataManager.AdminData.ActiveHospitals();

            excelExport.Export(gridProperty, dataSource, "Export.xlsx", ExcelVersion.Excel2010, false, false, ExportTheme.Bootstrap3);
        }

        [ValidateInput(false)]
        public void ExportProcedureTraineeToPdf(string GridModel)
        {
            // Follows the same steps as the Excel export, with the PDF exporter producing
            // Export.pdf.
            var pdfExport = new PdfExport();

            var dataManager = new Models.DataManager();
            var dataSource = dataManager.ProcedureData.ProceduresByTraineeForExport(Authentication.CurrentUser.GetCurrentUserId(HttpContext));

            Syncfusion.JavaScript.Models.GridProperties gridProperty = ConvertGridObject(GridModel);

            gridProperty.Columns.RemoveAt(1);
            gridProperty.Columns.Insert(1, new Column() { Field = "ProcedureLabel" });

            gridProperty.Columns[2].DataSource = dataManager.AdminData.ActiveAssessors();
            gridProperty.Columns[3].DataSource = dataManager.AdminData.ActiveHospitals();

            pdfExport.Export(gridProperty, dataSource, "Export.pdf", false, false, ExportTheme.Bootstrap3);
        }

        private Syncfusion.JavaScript.Models.GridProperties ConvertGridObject(string gridProperty)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // JavaScriptSerializer turns a JSON object into a dictionary, so each item enumerated
            // below is a key/value pair.
            IEnumerable jsonResult = (IEnumerable)jsonSerializer.Deserialize(gridProperty, typeof(IEnumerable));
            Syncfusion.JavaScript.Models.GridProperties grid = new Syncfusion.JavaScript.Models.GridProperties();
            foreach (KeyValuePair<string, object> item in jsonResult)
            {
                // Keys are matched to public instance properties of GridProperties, ignoring case.
                // Keys with no matching property are skipped.
                System.Reflection.PropertyInfo propInfo = grid.GetType().GetProperty(item.Key, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (propInfo != null)
                {
                    Type type = propInfo.PropertyType;
                    // Each value is serialized back to JSON and then deserialized as the
                    // property's own type. This turns nested dictionaries and arrays into the
                    // typed objects the property holds, such as the column list.
                    var serializedValue = jsonSerializer.Serialize(item.Value);
                    var ser = jsonSerializer.Deserialize(serializedValue, type);
                    propInfo.SetValue(grid, ser, null);
                }
            }
            return grid;
        }
    }
}
