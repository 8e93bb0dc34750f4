/*
 * Stores comments and lists those whose Id equals the given number, each through this class's own
 * database context.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelteRo.Models
{
    public interface ICommentRepository
    {
        void save_comment(comment_mng comment);
        IEnumerable<comment_mng> show_data(int id);
    }

    public class CommentRepository : ICommentRepository
    {
        private Database1Entities3 db = new Database1Entities3();

        public void save_comment(comment_mng comment)
        {
            db.comment_mng.Add(comment);
            db.SaveChanges();
        }

        public IEnumerable<comment_mng> show_data(int id)
        {
            // An id that no comment matches gives an empty list.
            return db.comment_mng.Where(c => c.Id == id).ToList();
        }
    }
}
