/*
 * Serves the public pages and the user login. Index lists ads from the ad repository, and
 * GetSelectedData returns one ad as JSON for a type sent by the page. Checklogin checks the
 * credentials against the user repository and, on success, fills Session["User"] and
 * Session["ID"], the two keys the ad pages read. logout clears whichever of the user or admin
 * session is active.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MelteRo.Models;

namespace MelteRo.Controllers
{
    public class HomeController : Controller
    {
        private IUserRepository repo;
        private IAdpostRepository post;
        Database1Entities3 db = new Database1Entities3();

        public HomeController(IAdpostRepository ad, IUserRepository u)
        {
            post = ad;
            repo = u;
        }

        // GET: /Home/
        public ActionResult Index()
        {
                  
            return View(post.Show_Data());
        }

        public JsonResult GetSelectedData()
        {
            string typ = Request["Type"];
          
            // The Type value is passed on unchanged; when the repository finds nothing, the
            // response body is JSON null.
            adpost result = post.get_data(typ);

            if (result != null)
            {
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            else
            {
             
                return Json(null, JsonRequestBehavior.AllowGet);
            }

        }

        //
        // GET: /Home/login  

        public ActionResult login()
        {
 
            return View();
        }     
        
       

        //
        // GET: /Home/Contact

        public ActionResult Contact()
        {
            return View();
        }
        [HttpPost]    
        public ActionResult check()
        {
         
            return View();
        }

        public ActionResult logout()
        {
            // The user session is checked first, so if both user and admin keys are set, one call
            // clears only the user keys.
            if (Session["User"] != null)
            {
                Session["User"] = null;
                Session["ID"] = null;
                return RedirectToAction("../Home/login");
            }
            else if(Session["Admin"]!=null)
            {
                Session["Admin"] = null;
                return RedirectToAction("../Admin/Index");
            }
            return RedirectToAction("../Home/login");
        }

        //Json login check
        public JsonResult Checklogin()
        {
            string UserName = Request["UserName"];//get values from view
            string Password = Request["Password"];
            user u = repo.First(UserName, Password);
            if (u != null)
            {
               // ID holds the user's Uid, which AdController later uses as the owner of created
               // ads and for its ownership checks.
               Session["ID"] = u.Uid;
               Session["User"] = u; //store value in session
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }

        }

        //
        // GET: /Home/Aboutus

        public ActionResult Aboutus()
        {
            return View();
        }
    }
}
