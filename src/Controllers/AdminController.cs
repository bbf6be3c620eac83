/*
 * Serves the superadmin pages for users, health organisations and hospitals, backing Syncfusion
 * grids with server-side data and batch edits. Each page action puts its list into the view, and a
 * paired Batch…DataSource action reloads that list and hands it to BatchDataSource, which filters,
 * sorts and pages it in memory and returns rows plus a count as JSON. Batch…Update actions apply
 * changed and added records through AdminData and reply with a reloaded list. The export actions
 * rebuild grid settings from posted JSON and write the active trainees to Excel or PDF, and every
 * action opens its own DataManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.ViewModels.Organisation;
using System.Web.Script.Serialization;
using System.Reflection;
using Syncfusion.JavaScript.Models;
using Syncfusion.JavaScript.DataSources;
using Syncfusion.EJ.Export;

namespace ProjectXEDWeb.Controllers
{
    /// <summary>
    /// Only users in the Superadmin role can reach any action in this controller.
    /// </summary>
    [Authorize(Roles = "Superadmin")]
    public class AdminController : Controller
    {
        /// <summary>
        /// Index page
        /// </summary>
        /// <returns>Return the Index view</returns>
        public ActionResult Index()
        {
            // The user type chart settings go into ViewData under "ChartModel" for the Index view
            // to read.
            ViewData["ChartModel"] = ProjectXEDChartData.UserTypeChartProperties();
            return View();
        }

        #region Manage users

        /// <summary>
        /// Action result for managing assessors
        /// </summary>
        /// <returns>Returns the view with assessor data source</returns>
        public ActionResult ManageAssessors()
        {
            DataManager dm = new DataManager();
            // The active hospitals are also passed to the view, next to the assessor rows.
            ViewBag.dataSource = dm.AdminData.ActiveAssessors();
            ViewData["hospitalDataSource"] = dm.AdminData.ActiveHospitals();

            return View();
        }

        /// <summary>
        /// Batch data source update function for managing assessors
        /// </summary>
        /// <param name="dm">Batch Data manager</param>
        /// <returns></returns>
        public ActionResult BatchAssessorsDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            DataManager data = new DataManager();
            IList<UserViewModel> users = data.AdminData.ActiveAssessors();
            // The full active assessor list is loaded on every grid request, and filtering and
            // paging happen afterwards in memory. The unfiltered total is passed as the starting
            // count.
            return BatchDataSource(dm, users, users.Count);
        }

        /// <summary>
        /// Action result for managing trainees
        /// </summary>
        /// <returns>Returns the view with trainee data source</returns>
        public ActionResult ManageTrainees()
        {
            DataManager dm = new DataManager();
            ViewBag.dataSource = dm.AdminData.ActiveTrainees();
            ViewData["hospitalDataSource"] = dm.AdminData.ActiveHospitals();

            return View();
        }

        /// <summary>
        /// Batch data source update function for managing trainees
        /// </summary>
        /// <param name="dm">Batch Data manager</param>
        /// <returns></returns>
        public ActionResult BatchTraineesDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            DataManager data = new DataManager();
            IList<UserViewModel> users = data.AdminData.ActiveTrainees();
            // Same flow as BatchAssessorsDataSource, over active trainees.
            return BatchDataSource(dm, users, users.Count);
        }

        /// <summary>
        /// Action result for managing inactive users
        /// </summary>
        /// <returns>Returns the view with inactive user data source</returns>
        public ActionResult ManageInactiveUsers()
        {
            DataManager dm = new DataManager();
            ViewBag.dataSource = dm.AdminData.InactiveUsers();
            ViewData["hospitalDataSource"] = dm.AdminData.ActiveHospitals();
            return View();
        }

        /// <summary>
        /// Batch data source update function for managing inactive users
        /// </summary>
        /// <param name="dm">Batch Data manager</param>
        /// <returns></returns>
        public ActionResult BatchInactiveUsersDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            DataManager data = new DataManager();
            IList<UserViewModel> users = data.AdminData.InactiveUsers();
            // Same flow as BatchAssessorsDataSource, over inactive users.
            return BatchDataSource(dm, users, users.Count);
        }   
     
        /// <summary>
        /// Batch update function for updating the users, assessors, trainees 
        /// </summary>
        /// <param name="changed">Changed records</param>
        /// <param name="added">Added records</param>
        /// <param name="deleted">Deleted records</param>
        /// <returns></returns>
        public ActionResult BatchUsersUpdate(List<UserViewModel> changed, List<UserViewModel> added, List<UserViewModel> deleted)
        {
            DataManager dm = new DataManager();
            // A list the grid did not post binds as null and is skipped. Changed rows are written
            // before added ones.
            if (changed != null) // Update data
            {
                dm.AdminData.Update(changed);
            }
            if (added != null) // Add new data
            {
                dm.AdminData.Add(added);
            }

            // The reply is the reloaded list of all users, whichever of the user grids sent the
            // edits.
            IList<UserViewModel> users = dm.AdminData.AllUsers();
            return Json(users, JsonRequestBehavior.AllowGet);
        }

        #endregion

        #region Manage organisation

        public ActionResult ManageHealthOrganisation()
        {
            DataManager dm = new DataManager();
            IList<HealthOrganisationViewModel> healthOrganisations = dm.AdminData.HealthOrganisations();
            // The organisation list is stored as dataSource1, not as dataSource.
            ViewBag.dataSource1 = healthOrganisations;
            return View();
        }

        public ActionResult BatchOrganisationDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            DataManager data = new DataManager();
            // The whole organisation list is loaded, then handed to BatchDataSource for filtering
            // and paging.
            IList<HealthOrganisationViewModel> healthOrganisations = data.AdminData.HealthOrganisations();
            return BatchDataSource(dm, healthOrganisations, healthOrganisations.Count);
        }


        public ActionResult BatchOrganisationUpdate(List<HealthOrganisationViewModel> changed, List<HealthOrganisationViewModel> added, List<HealthOrganisationViewModel> deleted)
        {
            DataManager dm = new DataManager();
            // As in BatchUsersUpdate, a null list is skipped and updates run before additions.
            if (changed != null) // Update data
            {
                dm.AdminData.Update(changed);
            }
            if (added != null) // Add new data
            {
                dm.AdminData.Add(added);
            }

            IList<UserViewModel> users = dm.AdminData.ActiveAssessors();
            return Json(users, JsonRequestBehavior.AllowGet);
        }

        #endregion

        #region Manage Hospitals

        public ActionResult BatchHospitalDataSource(Syncfusion.JavaScript.DataManager dm, object organisationId)
        {
            DataManager data = new DataManager();
            // Only hospitals whose HealthOrganisationID equals the string form of organisationId
            // are kept, so the count and paging cover one organisation. A null organisationId
            // throws here, before any filtering.
            List<HospitalViewModel> hospitals = data.AdminData.ActiveHospitals().Where(t => t.HealthOrganisationID == organisationId.ToString()).ToList();
            return BatchDataSource(dm, hospitals, hospitals.Count);
        }

        public ActionResult BatchHospitalUpdate(List<HospitalViewModel> changed, List<HospitalViewModel> added, List<HospitalViewModel> deleted)
        {
            DataManager dm = new DataManager();
            // A null list is skipped, and changed rows are written before added ones.
            if (changed != null) // Update data
            {
                dm.AdminData.Update(changed);
            }
            if (added != null) // Add new data
            {
                dm.AdminData.Add(added);
            }

            IList<UserViewModel> users = dm.AdminData.ActiveAssessors();
            return Json(users, JsonRequestBehavior.AllowGet);
        }

        #endregion

        /// <summary>
        /// Takes any list plus its full size and applies the grid's query in a fixed order: filter,
        /// sort, skip, take. Sorting runs before paging, so a page is cut from the sorted rows. A
        /// Skip or Take of zero leaves the rows as they are.
        /// </summary>
        private ActionResult BatchDataSource(Syncfusion.JavaScript.DataManager dm, object dataSource, int dataSourceCount)
        {
            ViewBag.dataSource = dataSource;
            // Reading the value back from the dynamic ViewBag into IEnumerable converts it at run
            // time. A dataSource that is not enumerable fails here.
            IEnumerable bcdataSource = ViewBag.dataSource;
            BatchDataResult datas = new BatchDataResult();
            DataOperations operation = new DataOperations();
            if (dm.Where != null)
            {
                bcdataSource = operation.PerformWhereFilter(bcdataSource, dm.Where, String.Empty);
                // The count is worked out again after filtering and before paging.
                dataSourceCount = bcdataSource.Cast<object>().Count();
            }
            if (dm.Sorted != null)
            {
                bcdataSource = operation.PerformSorting(bcdataSource, dm.Sorted);
            }
            if (dm.Skip != 0)
            {
                // With 50 matching rows, Skip 20 and Take 10 return rows 21 to 30.
                bcdataSource = operation.PerformSkip(bcdataSource, dm.Skip);
            }
            if (dm.Take != 0)
            {
                bcdataSource = operation.PerformTake(bcdataSource, dm.Take);
            }
            datas.result = bcdataSource;
            // The count is the number of rows the filter matched, before paging. With 120 users
            // and a filter matching 10, count is 10.
            datas.count = dataSourceCount;

            return Json(datas, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Request validation is turned off, so the posted GridModel JSON can hold markup
        /// characters without the request being rejected.
        /// </summary>
        [ValidateInput(false)]
        public void ExportTraineesToExcel(string GridModel)
        {
            ExcelExport exp = new ExcelExport();
            DataManager data = new DataManager();
            // The export is handed the whole active trainee list. The rebuilt grid settings
            // control how the file is laid out.
            IList<UserViewModel> trainees = data.AdminData.ActiveTrainees();
            GridProperties gridProperty = ConvertGridObject(GridModel);
            // The file is named Export.xlsx, in the Excel 2010 format, with the FlatSaffron theme.
            exp.Export(gridProperty, trainees, "Export.xlsx", Syncfusion.XlsIO.ExcelVersion.Excel2010, false, false, ExportTheme.FlatSaffron);
        }

        [ValidateInput(false)]
        public void ExportTraineesToPdf(string GridModel)
        {
            PdfExport pdfexport = new PdfExport();
            DataManager data = new DataManager();
            IList<UserViewModel> trainees = data.AdminData.ActiveTrainees();
            GridProperties gridProperty = ConvertGridObject(GridModel);
            // The file is named Export.pdf, with the FlatSaffron theme.
            pdfexport.Export(gridProperty, trainees, "Export.pdf", false, false, ExportTheme.FlatSaffron);
        }

        /// <summary>
        /// Rebuilds GridProperties from the grid's JSON one top-level key at a time.
        /// </summary>
        private GridProperties ConvertGridObject(string gridProperty)
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            // A JSON object deserializes as a dictionary, which is why each item can be read as a
            // string-keyed pair.
            IEnumerable griddata = (IEnumerable)js.Deserialize(gridProperty, typeof(IEnumerable));
            GridProperties GridModel = new GridProperties();
            foreach (KeyValuePair<string, object> pair in griddata)
            {
                // Keys are matched to public instance properties without regard to case, so
                // "allowPaging" sets AllowPaging. Keys with no matching property are ignored.
                PropertyInfo property = GridModel.GetType().GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null)
                {
                    Type type = property.PropertyType;
                    // The value is serialized again and then deserialized as the property's own
                    // type, which turns nested dictionaries into the typed objects that the
                    // property needs.
                    var jsonData = js.Serialize(pair.Value);
                    var convertedObject = js.Deserialize(jsonData, type);
                    property.SetValue(GridModel, convertedObject, null);
                }
            }
            return GridModel;
        }
    }

    /// <summary>
    /// Shape of the JSON that BatchDataSource returns. The lowercase names appear as "result" and
    /// "count" in the reply.
    /// </summary>
    public class BatchDataResult
    {
        public IEnumerable result { get; set; }

        public int count { get; set; }
    }


}
