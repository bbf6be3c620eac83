/*
 * Serves the workplace-based assessment pages: a trainee's own assessments and, for admins and
 * assessors, the assessments they review. Grid actions read rows through DataManager.WBAData and
 * page them with BatchDataSource, or they apply added, changed and deleted rows and answer with
 * the reloaded list. Each action builds its own DataManager. Trainee-side writes are matched
 * against the current user's rows, so only that user's records change. Export actions rebuild the
 * grid's settings from posted JSON with ConvertGridObject and pass them, with the data, to the
 * Excel or PDF exporter.
 */
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Utility.Authentication;
using ProjectXEDWeb.ViewModels.WBA;
using Syncfusion.EJ.Export;
using Syncfusion.JavaScript;
using Syncfusion.JavaScript.DataSources;
using Syncfusion.JavaScript.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Data.Entity.Infrastructure;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace ProjectXEDWeb.Controllers
{
    /// <summary>
    /// Every action needs a signed-in user, since each one looks up rows through the current user's
    /// id or role.
    /// </summary>
    [Authorize]
    public class WBAController : Controller
    {
        public ActionResult Index()
        {
            // The type list drives an autocomplete, and the client function named onTypeSelect
            // runs when a type is picked; the same data source also goes to the view through
            // ViewBag.
            var autoWBAType = ProjectXEDWeb.Utility.Utility.WBATypeList();
            autoWBAType.Select = "onTypeSelect";
            ViewData["autoWBAType"] = autoWBAType;
            ViewBag.wbaType = autoWBAType.DataSource;
            return View();
        }

        /// <summary>
        /// Serves one page of the current user's own assessments; the full count is passed along so
        /// the grid can size its pager.
        /// </summary>
        public ActionResult BatchTraineeWBADataSource(Syncfusion.JavaScript.DataManager dm)
        {
            var dataManager = new ProjectXEDWeb.Models.DataManager();
            IList<WBAAssessmentViewModel> dataSource = dataManager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));           
            //return batched datasource
            return BatchDataSource(dm, dataSource, dataSource.Count);
        }

        /// <summary>
        /// Writes are applied in the order update, delete, add; then the user's whole list is
        /// reloaded so the reply reflects every change.
        /// </summary>
        public ActionResult BatchTraineeWBADataUpdate(List<WBAAssessmentViewModel> changed, List<WBAAssessmentViewModel> added, List<WBAAssessmentViewModel> deleted)
        {
            var dataManager = new ProjectXEDWeb.Models.DataManager();
            //Insertion, updation and removing  an item from EF DataModel
            if (changed != null)
            {
                UpdateWBA(dataManager, changed);
            }

            if (deleted != null)
            {
                var ownWBA = dataManager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));
                // Only rows found among the user's own assessments are deleted, matched by Id
                // ignoring case; null entries and the Ids of other users' records are dropped.
                List<WBAAssessmentViewModel> deleteList = ownWBA.Where(c => deleted.Any(d => d != null && string.Equals(c.Id, d.Id, StringComparison.OrdinalIgnoreCase))).ToList();
                dataManager.WBAData.Delete(deleteList);
            }

            if (added != null)
            {
                AddWBA(dataManager, added);
            }

            IList<WBAAssessmentViewModel> dataSource = dataManager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));

            //returning updated datasource
            return Json(dataSource, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetData()
        {
            var dataManager = new ProjectXEDWeb.Models.DataManager();
            IEnumerable DataSource = dataManager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));
            return Json(DataSource, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Handles one grid edit request. Action is insert, update or remove for a single row
        /// (Value, or Key for remove), or batch with the Added, Changed and Deleted lists; inserts
        /// run first, then removals, then updates.
        /// </summary>
        public JsonResult Batch(EditParams Param)
        {
            var manager = new ProjectXEDWeb.Models.DataManager();

            //Inserting Item to EF Data Model                
            if (Param.Action == "insert" || (Param.Action == "batch" && Param.Added != null))
            {
                // A single insert is wrapped in a one-item list so both request shapes go through
                // AddWBA.
                IList<WBAAssessmentViewModel> value = Param.Action == "insert" ? new List<WBAAssessmentViewModel> { Param.Value } : Param.Added;
                AddWBA(manager, value);
            }

            //Removing Item from EF Data Model
            if ((Param.Action == "batch" && Param.Deleted != null) || Param.Action == "remove")
            {
                if (Param.Action == "remove")
                {
                    var key = Param.Key;
                    // For remove, Key holds the Id of the row to delete.
                    RemoveWBA(manager, key);
                }
                else {

                    foreach (var value in Param.Deleted)
                    {
                        var key = value.Id;
                        RemoveWBA(manager, key);
                    }
                }
            }

            // Updating Item to EF Data Model
            if ((Param.Action == "batch" && Param.Changed != null) || Param.Action == "update")
            {
                IList<WBAAssessmentViewModel> value = Param.Action == "update" ? new List<WBAAssessmentViewModel> { Param.Value } : Param.Changed;
                UpdateWBA(manager, value);
            }

            IEnumerable DataSource = manager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));
            //Returning JSON Data
            return Json(DataSource, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Each incoming row is rebuilt by Convert before the batch is stored, so a client-sent Id
        /// or TraineeId never reaches the store.
        /// </summary>
        private void AddWBA(ProjectXEDWeb.Models.DataManager manager, IList<WBAAssessmentViewModel> value)
        {
            IList<WBAAssessmentViewModel> converted = new List<WBAAssessmentViewModel>();            

            foreach (var model in value)
            {
                converted.Add(Convert(model));
            }
            manager.WBAData.Add(converted);
        }

        private void AddWBA(ProjectXEDWeb.Models.DataManager manager, WBAAssessmentViewModel value)
        {
            var wbaList = new List<WBAAssessmentViewModel>();
            wbaList.Add(value);
            AddWBA(manager, wbaList);
        }

        private WBAAssessmentViewModel Convert(WBAAssessmentViewModel value)
        {
            // A fresh Id is generated and TraineeId is set to the current user, so a trainee can
            // only add assessments for themself.
            return new WBAAssessmentViewModel
            {
                Id = ViewModels.BaseViewModel.NewId(),
                StartTime = value.StartTime,
                EndTime = value.EndTime,              
                Subject = value.Subject,
                Notes = value.Notes,
                AssessmentTypeID = value.AssessmentTypeID,
                AssessmentTypeName = value.AssessmentTypeName,
                TraineeId = CurrentUser.GetCurrentUserId(HttpContext)
            };
        }

        private void UpdateWBA(ProjectXEDWeb.Models.DataManager manager, WBAAssessmentViewModel value)
        {
            var wbaList = new List<WBAAssessmentViewModel>();
            wbaList.Add(value);
            UpdateWBA(manager, wbaList);
        }

        /// <summary>
        /// Loads the user's stored rows once. For each incoming row it finds the stored row with
        /// the same Id ignoring case and copies StartTime, EndTime, Subject, Notes and
        /// AssessmentTypeID onto it; incoming rows with no match, such as another user's, are
        /// skipped.
        /// </summary>
        private void UpdateWBA(ProjectXEDWeb.Models.DataManager manager, IList<WBAAssessmentViewModel> value)
        {
            var wba = manager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));
            List<WBAAssessmentViewModel> updateList = new List<WBAAssessmentViewModel>();
            foreach (WBAAssessmentViewModel WBA in value)
            {
                // SingleOrDefault throws if two stored rows share this Id ignoring case.
                var wbaValue = wba.Where(c => string.Equals(c.Id, WBA.Id, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
                if(wbaValue!=null)
                {
                    wbaValue.StartTime = WBA.StartTime;
                    wbaValue.EndTime = WBA.EndTime;
                    wbaValue.Subject = WBA.Subject;
                    wbaValue.Notes = WBA.Notes;
                    wbaValue.AssessmentTypeID = WBA.AssessmentTypeID;                  
                    updateList.Add(wbaValue);
                }
            }
            manager.WBAData.Update(updateList);
        }

        private void RemoveWBA(ProjectXEDWeb.Models.DataManager manager, object id)
        {
            // The lookup is limited to the current user's rows, so an Id from another user's
            // record finds nothing and nothing is deleted.
            var WBA = manager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext)).Where(c => string.Equals(c.Id, id.ToString(), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            if (WBA != null)
                manager.WBAData.Delete(WBA);
        }

        /// <summary>
        /// Pages the list for the grid. Skip and Take are applied only when non-zero, and count is
        /// the total before paging; for example, 25 rows with Skip 10 and Take 10 return rows 11 to
        /// 20 with count 25.
        /// </summary>
        ActionResult BatchDataSource(Syncfusion.JavaScript.DataManager dm, object dataSource, int dataSourceCount)
        {
            ViewBag.dataSource = dataSource;

            // Reading the value back through the dynamic ViewBag converts the object to
            // IEnumerable at run time.
            IEnumerable _dataSource = ViewBag.dataSource;

            var BatchData = new BatchDataResult();

            var operation = new DataOperations();
            //Perform Skip operation
            if (dm.Skip != 0)
            {
                _dataSource = operation.PerformSkip(_dataSource, dm.Skip);
            }
            //Perform Take operation
            if (dm.Take != 0)
            {
                _dataSource = operation.PerformTake(_dataSource, dm.Take);
            }
            BatchData.result = _dataSource;
            BatchData.count = dataSourceCount;
            //return JSON data
            return Json(BatchData, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Request validation is turned off for this action so the posted GridModel JSON reaches it
        /// as raw text.
        /// </summary>
        [ValidateInput(false)]
        public void ExportTraineesWBAToExcel(string GridModel)
        {
            var excelExport = new ExcelExport();
            var dataManager = new ProjectXEDWeb.Models.DataManager();
            IList<WBAAssessmentViewModel> dataSource = dataManager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));
            var gridProperty = ConvertGridObject(GridModel);
            excelExport.Export(gridProperty, dataSource, "Export.xlsx", Syncfusion.XlsIO.ExcelVersion.Excel2010, false, false, ExportTheme.FlatSaffron);
        }

        [ValidateInput(false)]
        public void ExportTraineesWBAToPdf(string GridModel)
        {
            var pdfExport = new PdfExport();
            var dataManager = new ProjectXEDWeb.Models.DataManager();
            IList<WBAAssessmentViewModel> dataSource = dataManager.WBAData.GetTraineeWBA(CurrentUser.GetCurrentUserId(HttpContext));
            var gridProperty = ConvertGridObject(GridModel);
            pdfExport.Export(gridProperty, dataSource, "Export.pdf", false, false, ExportTheme.FlatSaffron);
        }

        /// <summary>
        /// Rebuilds grid settings from posted JSON. The top level deserializes to key and value
        /// pairs, and each key is matched, ignoring case, to a public instance property of
        /// GridProperties; its value is serialized back to JSON and deserialized as that property's
        /// type, and keys with no matching property are skipped.
        /// </summary>
        private GridProperties ConvertGridObject(string gridProperty)
        {
            var serializer = new JavaScriptSerializer();
            IEnumerable gridModelValues = (IEnumerable)serializer.Deserialize(gridProperty, typeof(IEnumerable));
            var grid = new GridProperties();

            foreach (KeyValuePair<string, object> item in gridModelValues)
            {
                var propertyInfo = grid.GetType().GetProperty(item.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (propertyInfo != null)
                {
                    Type type = propertyInfo.PropertyType;
                    // The round trip through JSON turns the loosely typed dictionaries and arrays
                    // from the first pass into the property's declared type.
                    var serializedValue = serializer.Serialize(item.Value);
                    var result = serializer.Deserialize(serializedValue, type);
                    propertyInfo.SetValue(grid, result, null);
                }
            }

            return grid;

        }

        /// <summary>
        /// Serves one page of the assessments the current user reviews, chosen by role in
        /// ReviewedWBA.
        /// </summary>
        public ActionResult BatchTraineesDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            IList<WBAAssessmentViewModel> dataSource = ReviewedWBA();
            return BatchDataSource(dm, dataSource, dataSource.Count);
        }

        /// <summary>
        /// Changed rows are stored exactly as sent, not merged onto the stored record; the reply is
        /// the reviewed list reloaded after the writes.
        /// </summary>
        public ActionResult BatchUsersUpdate(List<WBAAssessmentViewModel> changed, List<WBAAssessmentViewModel> added, List<WBAAssessmentViewModel> deleted)
        {
            var dataManager = new ProjectXEDWeb.Models.DataManager();
            // Only the assessments the user reviews are written; added ones must be for a trainee
            // the user reviews, unless the user is an admin.
            bool admin = CurrentUser.IsAdmin(HttpContext);
            IList<WBAAssessmentViewModel> reviewed = ReviewedWBA();
            //Insertion and updation of items in EF DataModel
            if (changed != null)
            {
                // A changed row is kept only if its Id exactly matches, case included, the Id of
                // an assessment the user reviews; null entries are dropped.
                dataManager.WBAData.Update(changed.Where(c => c != null && reviewed.Any(r => r.Id == c.Id)).ToList());
            }

            if (added != null)
            {
                // For a non-admin, an added row needs a TraineeId that already appears on one of
                // the reviewed assessments, so a trainee with no reviewed assessment yet cannot be
                // given one here.
                added = added.Where(a => a != null && (admin || reviewed.Any(r => r.TraineeId == a.TraineeId))).ToList();
                // New Ids are assigned after filtering and replace whatever Id the client sent;
                // the client's TraineeId is kept.
                added.ForEach(a => a.Id = ViewModels.BaseViewModel.NewId());
                dataManager.WBAData.Add(added);
            }

            IList<WBAAssessmentViewModel> dataSource = ReviewedWBA();

            //returning updated datasource
            return Json(dataSource, JsonRequestBehavior.AllowGet);
        }

        [ValidateInput(false)]
        public void ExportAssessorTraineesToExcel(string GridModel)
        {
            var excelExport = new ExcelExport();
            
            // Assessor exports use the role-based reviewed list rather than the user's own
            // assessments.
            IList<WBAAssessmentViewModel> dataSource = ReviewedWBA();
            var gridProperty = ConvertGridObject(GridModel);
            excelExport.Export(gridProperty, dataSource, "Export.xlsx", Syncfusion.XlsIO.ExcelVersion.Excel2010, false, false, ExportTheme.FlatSaffron);
        }

        [ValidateInput(false)]
        public void ExportAssessorTraineesToPdf(string GridModel)
        {
            var pdfExport = new PdfExport();
            IList<WBAAssessmentViewModel> dataSource = ReviewedWBA();
            var gridProperty = ConvertGridObject(GridModel);
            pdfExport.Export(gridProperty, dataSource, "Export.pdf", false, false, ExportTheme.FlatSaffron);
        }

        /// <summary>
        /// The assessments the current user reviews: every one for an admin, those of the trainees
        /// at their hospitals for an assessor, none for anyone else.
        /// </summary>
        private IList<WBAAssessmentViewModel> ReviewedWBA()
        {
            var dataManager = new ProjectXEDWeb.Models.DataManager();
            // Admin is checked first, so a user who is both admin and assessor gets every
            // assessment.
            if (CurrentUser.IsAdmin(HttpContext))
            {
                return dataManager.WBAData.GetAllTraineeWBA();
            }
            if (CurrentUser.IsAssessor(HttpContext))
            {
                return dataManager.WBAData.GetTraineeWBAByAssessor(CurrentUser.GetCurrentUserId(HttpContext));
            }
            // Any other user gets an empty list, which leaves BatchUsersUpdate nothing to match
            // changes or additions against.
            return new List<WBAAssessmentViewModel>();
        }
    }

    /// <summary>
    /// Posted shape of one grid edit request, filled by MVC model binding and read by Batch.
    /// </summary>
    public class EditParams
    {
        public string Key { get; set; }
        public string Action { get; set; }
        public List<WBAAssessmentViewModel> Added { get; set; }
        public List<WBAAssessmentViewModel> Changed { get; set; }
        public List<WBAAssessmentViewModel> Deleted { get; set; }
        public WBAAssessmentViewModel Value { get; set; }
    }
}
