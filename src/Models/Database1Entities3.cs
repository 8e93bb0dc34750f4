/*
 * Entity Framework Core context with sets for users, ads, admins and comments, connecting to
 * PostgreSQL through Npgsql with the Database1Entities3 connection string from the application
 * configuration.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace MelteRo.Models
{
    public class Database1Entities3 : DbContext
    {
        public DbSet<user> users { get; set; }
        public DbSet<adpost> adposts { get; set; }
        public DbSet<admin> admins { get; set; }
        public DbSet<comment_mng> comment_mng { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseNpgsql(ConfigurationManager.ConnectionStrings["Database1Entities3"].ConnectionString);
        }
    }
}
