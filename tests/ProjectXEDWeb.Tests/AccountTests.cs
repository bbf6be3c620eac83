/*
 * Exercises sign-in, admin authorization, registration and profile editing against the shared
 * in-memory test data. Each controller gets a request through Site.As, either for the named email
 * or anonymously. Tests that need new accounts build the email from a fresh Guid, so they never
 * collide with accounts left by earlier runs in the same static data. Other tests rely on the
 * seeded Admin, Assessor and Trainee accounts, and the Manage test changes the trainee's name and
 * phone. Authorized replays AdminController's class-level AuthorizeAttribute against Index, and
 * ChartedTrainees reads a count from the user-type chart so it can be compared before and after an
 * activation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using ProjectXEDWeb.Controllers;
using ProjectXEDWeb.Models.Test;
using ProjectXEDWeb.Utility.Authentication;
using ProjectXEDWeb.ViewModels.Account;
using ProjectXEDWeb.ViewModels.Admin;
using Xunit;

namespace ProjectXEDWeb.Tests
{
    public class AccountTests
    {
        [Fact]
        public void MembershipProviderSignsInKnownAccountsOnly()
        {
            // The password is arbitrary in both calls, so the outcome depends only on whether the
            // email belongs to a stored account.
            var provider = new ProjectXEDMembershipProvider();

            Assert.True(provider.ValidateUser(Site.Trainee, "any password"));
            Assert.False(provider.ValidateUser("nobody@users.example", "any password"));
        }

        [Fact]
        public void SuperadminReachesAdminAndTraineeDoesNot()
        {
            // As runs Application_PostAuthenticateRequest, so the attribute checks the principal
            // the site builds from the account rather than the bare forms identity.
            Assert.True(Authorized(new AdminController().As(Site.Admin)));
            Assert.False(Authorized(new AdminController().As(Site.Trainee)));
        }

        [Fact]
        public void RegisteringAddsTheAccountAndRefusesItsEmailAgain()
        {
            // The Guid makes the email new on every run, because the in-memory data is static and
            // outlives each test.
            var model = new UserRegistrationViewModel { Email = "new." + Guid.NewGuid().ToString("N") + "@users.example", Password = "secret", FirstName = "New", LastName = "Trainee", RoleRequested = "Trainee" };

            ActionResult first = new UserController().As(null).Register(model);
            // The second registration keeps its controller in a variable so that its ModelState
            // can be inspected after the duplicate is refused.
            var users = new UserController().As(null);
            ActionResult second = users.Register(model);

            // A successful registration redirects to RegistrationComplete and stores a trainee
            // account that is not yet active.
            Assert.Equal("RegistrationComplete", ((RedirectToRouteResult)first).RouteValues["action"]);
            UserAccountViewModel account = new TAuthentication().GetUser(model.Email);
            Assert.True(account.Trainee);
            Assert.False(account.Active);
            Assert.IsType<ViewResult>(second);
            Assert.NotEmpty(users.ModelState["Email"].Errors);
        }

        [Fact]
        public void ManageSavesOnesOwnProfileButNotAnotherAccountsEmailNorAPostWithoutItsToken()
        {
            // This is the stored account object, and it is read again after the save, so the
            // assertions expect Manage to update that object in place.
            var trainee = Site.Account(Site.Trainee);
            var users = new UserController().As(Site.Trainee);

            ActionResult saved = users.Manage(new UpdateViewModel { Id = trainee.Id, Email = Site.Trainee, FirstName = "Jordy", LastName = "Blake-Smith", PhoneNumber = "0411" });
            // The admin's email already belongs to another account, so this post must be refused
            // and its new first name must not be saved.
            ActionResult refused = users.Manage(new UpdateViewModel { Id = trainee.Id, Email = Site.Admin, FirstName = "Taken" });

            Assert.IsType<RedirectToRouteResult>(saved);
            Assert.Equal("Jordy Blake-Smith 0411", trainee.FirstName + " " + trainee.LastName + " " + trainee.PhoneNumber);
            Assert.IsType<ViewResult>(refused);
            Assert.Equal("Jordy", Site.Account(Site.Trainee).FirstName);
            var posted = new UserController().As(Site.Trainee);
            // Direct calls such as those above skip MVC filters. Invoking through ActionInvoker
            // with the verb set to POST runs the posted Manage's filters on a request that carries
            // no anti-forgery token.
            Response.Current.Verb = "POST";
            Assert.Throws<HttpAntiForgeryException>(() => posted.ActionInvoker.InvokeAction(posted.ControllerContext, "Manage"));
        }

        [Fact]
        public void ActivatedRegistrationLeavesTheInactiveListAndCountsOnce()
        {
            var model = new UserRegistrationViewModel { Email = "new." + Guid.NewGuid().ToString("N") + "@users.example", Password = "secret", FirstName = "New", LastName = "Trainee", RoleRequested = "Trainee" };
            // The count is taken before registering, so the end of the test can check that the
            // activation adds exactly one trainee.
            int trainees = ChartedTrainees();

            new UserController().As(null).Register(model);
            // The stored Id of the new registration is needed to target it in the admin batch
            // update.
            UserViewModel registered = Assert.Single(new TAdminData().InactiveUsers(), u => u.Email == model.Email);
            Assert.DoesNotContain(new TAdminData().ActiveTrainees(), u => u.Email == model.Email);
            // Only the changed list is passed; the added and deleted lists are null.
            new AdminController().As(Site.Admin).BatchUsersUpdate(new List<UserViewModel> { new UserViewModel { Id = registered.Id, Email = model.Email, FirstName = "New", LastName = "Trainee", Trainee = true, Active = true } }, null, null);

            Assert.DoesNotContain(new TAdminData().InactiveUsers(), u => u.Email == model.Email);
            Assert.Single(new TAdminData().ActiveTrainees(), u => u.Email == model.Email);
            Assert.Equal(trainees + 1, ChartedTrainees());
        }

        [Fact]
        public void ChangingOnesEmailSignsInUnderTheNewEmail()
        {
            // The new email prefixes the old one, so both stay unique on every run.
            string email = "old." + Guid.NewGuid().ToString("N") + "@users.example", changed = "new." + email;
            new TAdminData().Add(new List<UserViewModel> { new UserViewModel { Email = email, FirstName = "Old", Trainee = true, Active = true } });
            var users = new UserController().As(email);

            users.Manage(new UpdateViewModel { Id = Site.Account(email).Id, Email = changed, FirstName = "Old" });
            // Manage is expected to reissue the forms cookie; decrypting it gives the name that
            // the next request would sign in as.
            string signedIn = FormsAuthentication.Decrypt(users.Response.Cookies[FormsAuthentication.FormsCookieName].Value).Name;

            Assert.Equal(changed, signedIn);
            // A request signed in under the new name must load the same account, which shows that
            // the stored email itself changed and not just the cookie.
            Assert.Equal(changed, ((UpdateViewModel)((ViewResult)new UserController().As(signedIn).Manage()).Model).Email);
        }

        private static int ChartedTrainees()
        {
            // The first point of the first series is taken as the trainee count, so this helper
            // depends on the chart keeping that order.
            var points = (List<ChartColumnData>)ProjectXEDChartData.UserTypeChartProperties().Series[0].DataSource;
            return (int)points[0].yName;
        }

        private static bool Authorized(AdminController controller)
        {
            // A null Result after OnAuthorization means the filter let the request through; a
            // refused request sets an unauthorized result instead.
            var descriptor = new ReflectedControllerDescriptor(typeof(AdminController));
            var context = new AuthorizationContext(controller.ControllerContext, descriptor.FindAction(controller.ControllerContext, "Index"));
            ((AuthorizeAttribute)Attribute.GetCustomAttribute(typeof(AdminController), typeof(AuthorizeAttribute))).OnAuthorization(context);
            return context.Result == null;
        }
    }
}
