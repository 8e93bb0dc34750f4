/*
 * Plain data classes for users, ad posts, admins and ad comments; each property is settable, and
 * the Key attributes mark the property that identifies each record.
 */
using System.ComponentModel.DataAnnotations;

namespace MelteRo.Models
{
    public class user
    {
        [Key]
        public int Uid { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class adpost
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so an ad post can exist without a Uid value.
        /// </summary>
        public int? Uid { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
    }

    public class admin
    {
        /// <summary>
        /// Admins are identified by their name, not a number.
        /// </summary>
        [Key]
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    // Id is the ad that the comment belongs to; Cid is the comment's own key.
    public class comment_mng
    {
        [Key]
        public int Cid { get; set; }
        public int Id { get; set; }
        public string Comment { get; set; }
    }
}
