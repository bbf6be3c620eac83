/*
 * Serves the home pages. Index chooses a chart configuration by the user's role, and both Index
 * and Test put the procedure list into ViewBag.datasource for the view. BatchDataSource and
 * BatchUpdate answer grid requests with procedure trainee data as JSON. Each action builds its own
 * DataManager, so requests share no state.
 */
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Utility;
using ProjectXEDWeb.ViewModels.Procedure;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace ProjectXEDWeb.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Shape of the JSON the grid reads when paging: the rows of the current page and the total
        /// row count.
        /// </summary>
        public class DataResult
        {
            public IEnumerable result { get; set; }

            public int count { get; set; }
        }
        public ActionResult Index()
        {
            // Only trainees get a chart built from their own user id; Assessor, Superadmin and
            // every other user get the user type pie chart.
            if (User.IsInRole("Assessor"))
            {
                ViewData["ChartModel"] = ProjectXEDChartData.UserTypeChartProperties();
            } else if (User.IsInRole("Superadmin"))
            {
                ViewData["ChartModel"] = ProjectXEDChartData.UserTypeChartProperties();
            } else if (User.IsInRole("Trainee"))
            {
                ViewData["ChartModel"] = ProjectXEDChartData.HomePageTrainee(ProjectXEDWeb.Utility.Authentication.CurrentUser.GetCurrentUserId(HttpContext));
            } else
            {
                ViewData["ChartModel"] = ProjectXEDChartData.UserTypeChartProperties();
            }

            DataManager dm = new DataManager();
            ViewBag.datasource = dm.ProcedureData.Procedures();
            return View();
        }

        public ActionResult Test()
        {
            DataManager dm = new DataManager();
            ViewBag.datasource = dm.ProcedureData.Procedures();
            return View();
        }

        public ActionResult BatchDataSource(Syncfusion.JavaScript.DataManager dm)
        {
            DataManager db = new DataManager();
            var data = db.ProcedureData.ProcedureTraineesAll();

            DataResult dr = new DataResult();
            // A Take of 0 means no page size was sent, so every row after Skip is returned; for
            // example, Skip 20 and Take 10 over 35 rows returns rows 21 to 30.
            dr.result = dm.Take != 0 ? data.Skip(dm.Skip).Take(dm.Take) : data.Skip(dm.Skip);
            // Counted over the whole set rather than the page (35 in the example above), so the
            // grid can work out how many pages exist.
            dr.count = data.Count();


            return Json(dr, JsonRequestBehavior.AllowGet );
        }

        public ActionResult BatchUpdate(List<ProcedureTraineeViewModel> changed, List<ProcedureTraineeViewModel> added, List<ProcedureTraineeViewModel> deleted)
        {
            DataManager dm = new DataManager();
            var data = dm.ProcedureData.ProcedureTraineesAll();
            // Replies with the full procedure trainee list, the same set BatchDataSource pages
            // through.
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            return View();
        }
        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }
    }
}
