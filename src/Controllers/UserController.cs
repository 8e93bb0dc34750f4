/*
 * Handles user sign-up and admin management of user accounts through the injected user repository.
 * Create and Signup are open to anyone, and CheckUserName gives the sign-up form a JSON answer
 * about whether a name is taken. Listing, viewing, editing and deleting users require
 * Session["Admin"] and otherwise redirect to the user login page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using MelteRo.Models;



namespace MelteRo.Controllers
{
    public class UserController : Controller
    {
        /// <summary>
        /// Set only by the injecting constructor.
        /// </summary>
        private IUserRepository repo;

        public UserController(IUserRepository u)
        {
           
            repo = u;
          
        }

        public UserController()
        {
        }


        //
        // GET: /User/Create

        public ActionResult Create()     
        {
            return View();
        }

        //
        // POST: /User/Signup

        [HttpPost]
        public ActionResult Signup(user usr)
        {
            // After saving, the new user is sent to the login page to sign in, since Signup does
            // not start a session.
            repo.save(usr);
             return RedirectToAction("../Home/login");
        }

        //CheckUserName Existance JsonResult
        public JsonResult CheckUserName()
        {
            string UserName = Request["UserName"];
            // The repository result is true when the name is free, and the response is then JSON
            // null; a taken name returns the message string for the form to show.
            bool free = repo.CheckUserName(UserName);
            if (free == false)
            {
                return Json("The username already exists", JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(null, JsonRequestBehavior.AllowGet);
            }
        }
              
        //
        // GET: /User/

        public ActionResult Index()
        {
            // Account listing is an admin view, yet a caller without an admin session lands on the
            // user login page rather than the admin one.
            if (Session["Admin"] != null)
            {
                return View(repo.Show_Data());
            }
            return RedirectToAction("../Home/login");
        }

        // GET: /User/Details/5

        public ActionResult Details(int id = 0)
        {
            if (Session["Admin"] != null)
            {

                user user = repo.User_Data(id);
                if (user == null)
                {
                    return HttpNotFound();
                }
                return View(user);
            }
            return RedirectToAction("../Home/login");
        }
        //
        // GET: /User/Edit/5

        public ActionResult Edit(int id = 0)
        {
            if (Session["Admin"] != null)
            {
                user user = repo.User_Data(id);
                if (user == null)
                {
                    return HttpNotFound();
                }
                return View(user);
            }
            return RedirectToAction("../Home/login");
        }

        //
        // POST: /User/Edit/5

        [HttpPost]
        public ActionResult Edit(user user)
        {
            if (Session["Admin"] != null)
            {
                if (ModelState.IsValid)
                {
                    // Only a valid posted model reaches the repository; otherwise the form is
                    // shown again with the entered values and errors.
                    repo.Edit(user);
                    return RedirectToAction("Index");
                }
                return View(user);
            }
            return RedirectToAction("../Home/login");
        }

        //
        // GET: /User/Delete/5

        public ActionResult Delete(int id = 0)
        {
            if (Session["Admin"] != null)
            {
                user user = repo.User_Data(id);
                if (user == null)
                {
                    return HttpNotFound();
                }
                return View(user);
            }
            return RedirectToAction("../Home/login");
        }

        //
        // POST: /User/Delete/5

        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["Admin"] != null)
            {
                user user = repo.User_Data(id);
                // The user is looked up by id, and that loaded object is what gets passed to
                // Remove.
                repo.Remove(user);
                return RedirectToAction("Index");
            }
            return RedirectToAction("../Home/login");
        }
        protected override void Dispose(bool disposing)
        {

            // The repository is disposed with the controller at the end of the request.
            repo.Dispose();
            base.Dispose(disposing);
        }
    }
}
