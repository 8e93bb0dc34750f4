/*
 * Saves and lists comments through the injected repository. Addcomment reads post_id and text from
 * the request and then returns to that ad's details page.
 */
using System;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using MelteRo.Models;
using System.Dynamic;

namespace MelteRo.Controllers
{
    public class CommentController : Controller
    {
        private ICommentRepository repo;

        //
        // GET: /Comment/

        public CommentController(ICommentRepository cmnt)
        {
            this.repo = cmnt;
        }
        public ActionResult Index()
        {
            return View();
        }

        //
        // GET: /Comment/Addcomment

        public ActionResult Addcomment()
        {
            comment_mng cmnt = new comment_mng();
            // Id holds the ad's id here, which the redirect below also uses; a missing or
            // non-numeric post_id makes int.Parse throw.
            cmnt.Id = int.Parse(Request["post_id"]);
            cmnt.Comment = Request["text"];
            repo.save_comment(cmnt);
             return RedirectToAction("..//Ad/Details/" + cmnt.Id);
        }

        public ActionResult ShowComments(int id)
        {
            return View(repo.show_data(id));
        }

    }
}
