/*
 * Handles the ad pages for logged-in users. Every action except Details and the Delete
 * confirmation page first checks Session["User"], which the Home login sets, and otherwise
 * redirects to the login page. Ad records are read and written through the injected repository,
 * and the session "ID" value becomes the owner id of new and edited ads. Edit and delete posts
 * compare the stored ad's owner with that id and answer 404 on a mismatch, so a user can change
 * only their own ads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MelteRo.Models;

namespace MelteRo.Controllers
{
    public class AdController : Controller
    {
        /// <summary>
        /// Repository injected by Ninject; it is disposed together with the controller.
        /// </summary>
        private IAdpostRepository post;

        public AdController(IAdpostRepository ad)
        {
            
            post = ad;           
        }

        // Show My Ads
        public ActionResult show_my_ads(int id)
        {
            if (Session["User"] != null)
            {
                return View(post.Showmy_Ads(id));
            }
            return RedirectToAction("../Home/login");
           
        }

        // GET: /Ad/
        public ActionResult Index()
        {
            if (Session["User"] != null)
            { 
                // ViewBag.id gives the view the current user's id alongside the full ad list.
                List<adpost> List_post = post.index_data();
                ViewBag.id = Session["ID"];
                return View(List_post);
            }
            return RedirectToAction("../Home/login");

        }
        [HttpPost]
        public ActionResult Save() 
        {
            if (Session["User"] != null)
            {
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    var file = Request.Files[i];

                    // The extension is lower-cased before the check, so photo.JPG is saved while
                    // notes.pdf is silently skipped; GetFileName drops any client path, so only
                    // the bare name is written under ~/Files.
                    if (new[] { ".jpg", ".jpeg", ".png", ".gif" }.Contains(System.IO.Path.GetExtension(file.FileName).ToLower()))
                        file.SaveAs(Server.MapPath("~/Files/" + System.IO.Path.GetFileName(file.FileName)));
                }

                return View("Create");
            }
            return RedirectToAction("../Home/login");
        }

        // GET: /Ad/Details/5
        public ActionResult Details(int id = 0)
        {
            adpost adpost = post.Adpost_Data(id);
            if (adpost == null)
            {
                return HttpNotFound();
            }
            return View(adpost);
        }

        // GET: /Ad/Create
        public ActionResult Create()
        {
            if (Session["User"] != null)
            {
                ViewBag.id = Session["ID"];
                return View();
            }
            return RedirectToAction("../Home/login");
        }

        // POST: /Ad/Create
        [HttpPost]
        public ActionResult Create(adpost adpost)
        { 
            if (Session["User"] != null)
            {
                if (ModelState.IsValid)
                {
                    ViewBag.id = Session["ID"];
                    // The owner is taken from the session rather than the posted form, and the
                    // description comes from the "text" request field instead of model binding.
                    adpost.Uid = (int?)ViewBag.id;
                    adpost.Description = Request["text"];
                    post.save(adpost);
                    return RedirectToAction("Index");
                }
                return View(adpost);
            }
            return RedirectToAction("../Home/login");
        }
        public ActionResult Edit(int id = 0)
        {
            if (Session["User"] != null)
            {
                adpost adpost = post.Adpost_Data(id);
                ViewBag.id = Session["ID"];
                if (adpost == null)
                {
                    return HttpNotFound();
                }
                return View(adpost);
            }
            return RedirectToAction("../Home/login");
            
        }

        // POST: /Ad/Edit/5
        [HttpPost]
        public ActionResult Edit(adpost adpost)
        {
            if (Session["User"] != null)
            {
                adpost old = post.Adpost_Data(adpost.Id);
                // Ownership check: the ad is reloaded by the posted Id and its stored Uid must
                // equal the session id. For example, a stored Uid of 4 against a session id of 7
                // yields 404 before any validation runs.
                if (old.Uid != (int?)Session["ID"])
                {
                    return HttpNotFound();
                }
                if (ModelState.IsValid)
                {
                    ViewBag.id = Session["ID"];
                    adpost.Uid = (int?)ViewBag.id;
                    adpost.Description = Request["text"];
                    post.Edit(adpost);
                    return RedirectToAction("Index");
                }
                return View(adpost);
            }
            return RedirectToAction("../Home/login");
        }
        public ActionResult Delete(int id = 0)
        {
            adpost adpost = post.Adpost_Data(id);
            if (adpost == null)
            {
                return HttpNotFound();
            }
            return View(adpost);
        }

        // POST: /Ad/Delete/5
        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["User"] != null)
            {
                adpost adpost = post.Adpost_Data(id);
                // Same ownership rule as Edit: only the ad's owner can delete it, and other users
                // get 404.
                if (adpost.Uid != (int?)Session["ID"])
                {
                    return HttpNotFound();
                }
                post.Delete_obj(adpost);
                return RedirectToAction("Index");
            }
            return RedirectToAction("../Home/login");
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the repository here releases its resources when MVC disposes the
            // controller at the end of the request.
            post.Dispose();
            base.Dispose(disposing);
        }
    }
}
