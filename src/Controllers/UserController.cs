/*
 * Handles user accounts: registration with a requested role, forms sign-in and sign-out, a captcha
 * refresh, and editing the signed-in user's details. Registration and profile edits both reject an
 * email already held by another account. Both then store the model in TempData and redirect to a
 * confirmation page that reads it back on the next request. Sign-in checks credentials through
 * Membership and issues a forms-authentication cookie named by the email, which is why a profile
 * edit that changes the email reissues that cookie.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Data.Entity.Validation;
using Syncfusion.JavaScript;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Utility;
using ProjectXEDWeb.ViewModels.Account;
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.Organisation;

namespace ProjectXEDWeb.Controllers
{
    public class UserController : Controller
    {
        // GET: User
        public ActionResult Index()
        {
            return View();
        }

        #region Registration

        public ActionResult Register()
        {
            SetupRoleDropDown();
            return View();
        }

        /// <summary>
        /// The dropdown settings live in ViewData for the current request only, so every path that
        /// renders the registration form builds them again.
        /// </summary>
        private void SetupRoleDropDown()
        {
            var roleDDL = new Syncfusion.JavaScript.Models.DropDownListProperties();

            roleDDL.DataSource = GetRoleDataSource();
            roleDDL.DropDownListFields = new Syncfusion.JavaScript.Models.DropDownListFields { Text = "Text", Id = "Id" };

            ViewData["roleDDL"] = roleDDL;
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public ActionResult Register(UserRegistrationViewModel model)
        {
            if (ModelState.IsValid)
            {
                var dataManager = new Models.DataManager();
                var existingUser = dataManager.Authentication.GetUser(model.Email);

                if (existingUser != null)
                {
                    ModelState.AddModelError("Email", $@"User with email id {model.Email} already exists");
                }
                else
                {
                    // The requested role string is compared with the Ids from GetRoleDataSource;
                    // any other value sets neither flag.
                    if (model.RoleRequested == "Trainee")
                    {
                        model.Trainee = true;
                    }
                    else if (model.RoleRequested == "Assessor")
                    {
                        model.Accessor = true;
                    }

                    dataManager.Authentication.Register(model);

                    // Send the user to the thank you page
                    TempData["newReg"] = model;
                    // TempData carries the model across the redirect, and RegistrationComplete
                    // reads it once.
                    return RedirectToAction("RegistrationComplete");
                }
            }

            // The dropdown is rebuilt here because ViewData from the earlier GET request is gone
            // once the form is posted back.
            SetupRoleDropDown();
            // If we got this far, something failed, redisplay form
            return View(model);
        }

        public ActionResult RegistrationComplete()
        {
            var newUser = TempData["newReg"] as UserRegistrationViewModel;

            // TempData is empty when this page is opened directly or reloaded after its one read,
            // so the user is sent home instead.
            if (newUser == null)
            {
                // Send the user back to the home page
                return RedirectToAction("Index", "Home");
            }

            return View(newUser);
        }

        #endregion

        #region Sign In

        [AllowAnonymous]
        public ActionResult Login(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public ActionResult Login(LoginViewModel model, string returnUrl)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            try
            {
                if (Membership.ValidateUser(model.Email, model.Password))
                {
                    // RedirectFromLoginPage sets the auth cookie, persistent when RememberMe is
                    // checked, and writes the redirect to the query string's ReturnUrl or to the
                    // default page. The EmptyResult adds nothing to that response.
                    FormsAuthentication.RedirectFromLoginPage(model.Email, model.RememberMe);
                    return new EmptyResult();
                }
                ModelState.AddModelError("", @"Incorrect username and/or password");
            }
            catch (DbEntityValidationException ex)
            {
                // Entity validation errors show their own message; any other exception shows its
                // inner exception's message where one exists.
                ModelState.AddModelError("", ex.Message);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", (ex.InnerException ?? ex).Message);
            }
            return View(model);
        }

        [HttpPost]
        [AllowAnonymous]
        public ActionResult LogOut()
        {
            // Removes the forms-authentication ticket, so the next request is anonymous.
            FormsAuthentication.SignOut();
            return RedirectToAction("Login", "User", null);
        }
        #endregion

        #region Captcha

        public ActionResult Refresh(CaptchaParams parameters)
        {
            return Syncfusion.JavaScript.CaptchaExtensions.CaptchaActions(parameters);
        }
        #endregion
        #region Manage

        public ActionResult Manage()
        {
            if (!ModelState.IsValid)
                return View();

            var dataManager = new Models.DataManager();

            var user = dataManager.Authentication.GetCurrentUser();
            return View(user);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Manage(UpdateViewModel model)
        {
            if (ModelState.IsValid)
            {
                var dataManager = new Models.DataManager();

                var existingUser = dataManager.Authentication.GetUser(model.Email);

                // Keeping the same email is allowed; the check only fails when the email belongs
                // to a different account id.
                if (existingUser != null && existingUser.Id != model.Id)
                {
                    ModelState.AddModelError("Email", $@"User with email id {model.Email} already exists");
                }
                else
                {
                    try
                    {
                        dataManager.Authentication.Update(model);
                        // A new email is the name the user now signs in under.
                        if (model.Email != User.Identity.Name)
                        {
                            // Passing false issues a session cookie, even if the user originally
                            // signed in with RememberMe.
                            FormsAuthentication.SetAuthCookie(model.Email, false);
                        }

                        // Send the user to the thank you page
                        TempData["newReg"] = model;
                        // The model's properties are also passed as route values and so appear in
                        // the redirect URL. ManageComplete itself reads the model from TempData.
                        return RedirectToAction("ManageComplete", model);
                    }
                    catch (Exception ex)
                    {
                        ModelState.AddModelError("Error", ex);
                    }
                }
            }
            // If we got this far, something failed, redisplay form
            return View(model);
        }

        public ActionResult ManageComplete()
        {
            // Unlike RegistrationComplete, this page passes a missing TempData value on to the
            // view as null.
            var newUser = TempData["newReg"] as UpdateViewModel;

            return View(newUser);
        }

        #endregion
        #region Data sources for DropDownLists

        public List<EnumDropDown> GetRoleDataSource()
        {
            // These Id values must match the RoleRequested strings checked in Register.
            return new List<EnumDropDown>() { new EnumDropDown() { Id = "Assessor", Text = "Assessor" }, new EnumDropDown() { Id = "Trainee", Text = "Trainee" } };
        }
        #endregion

        /// <summary>
        /// Id and Text are the property names mapped by DropDownListFields in SetupRoleDropDown.
        /// </summary>
        public class EnumDropDown
        {
            public object Id { get; set; }
            public object Text { get; set; }
        }
    }
}
