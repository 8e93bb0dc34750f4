/*
 * Handles admin login and ad moderation. Checklogin validates the posted credentials through the
 * admin repository and stores the posted admin object in Session["Admin"]. Every listing, details
 * and delete action checks that key before touching data and otherwise redirects back to the admin
 * login page. Ads are read and removed through the same repository, and a delete returns to
 * Afterlogin, which lists the ads.
 */
using System;
using System.Web;
using System.Web.Mvc;
using MelteRo.Models;

namespace MelteRo.Controllers
{
    public class AdminController : Controller
    {
        private IAdminRepository repo;

        public AdminController(IAdminRepository admin)
        {
            this.repo = admin;
        }

        public ActionResult Index()
        {

            return View();
        }
        [HttpPost]
        public ActionResult Checklogin(admin ad)
        {

            // A false result sends the user back to the login form with no message.
            bool valid = repo.CheckUserName(ad.UserName, ad.Password);
            if (valid == false)
            {
                return RedirectToAction("../Admin/Index");
            }
            else
            {
                // The object stored in the session is the one bound from the form, not a record
                // loaded from the database.
                Session["Admin"] = ad;
                return RedirectToAction("Afterlogin");
            }
        }

        // GET: /Admin/Details/5
        public ActionResult Details(int id = 0)
        {
            if (Session["Admin"] != null)
            {
                adpost adpost = repo.Adpost_Data(id);
                if (adpost == null)
                {
                    return HttpNotFound();
                }
                return View(adpost);
            }
            return RedirectToAction("../Admin/Index");
        }

        //
        // GET: /Admin/Delete/5

        public ActionResult Delete(int id = 0)
        {
            if (Session["Admin"] != null)
            {
                adpost adpost = repo.Adpost_Data(id);
                if (adpost == null)
                {
                    return HttpNotFound();
                }
                return View(adpost);
            }
            return RedirectToAction("../Admin/Index");
        }

        //
        // POST: /Admin/Delete/5

        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["Admin"] != null)
            {
                adpost adpost = repo.Adpost_Data(id);
                // Unlike the user-side delete, no owner check is made here, so an admin can remove
                // any ad.
                repo.Delete_obj(adpost);
                return RedirectToAction("../Admin/Afterlogin");
            }
            return RedirectToAction("../Admin/Index");
        }

        public ActionResult Ad_View()
        {
            if (Session["Admin"] != null)
            {
                return View(repo.show_ads());
            }
            return RedirectToAction("../Admin/Index");

        }
        public ActionResult Error()
        {
            return View();
        }

        public ActionResult Afterlogin()
        {

            if (Session["Admin"] != null)
            {
                // Afterlogin and Ad_View both show the same show_ads data.
                return View(repo.show_ads());
            }
          return RedirectToAction("../Admin/Index");

        }


    }
}
