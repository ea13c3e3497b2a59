/*
 * Opens the SQLiteConnection database for Entity Framework and exposes its Kaminkopf table.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace SmartCalc.Calc.EntityFramework
{
    public class SQLiteContext : DbContext
    {
        public SQLiteContext() : base("SQLiteConnection") { }

        public DbSet<Kaminkopf> KaminkopfDbSet { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Keeps table names singular, so Kaminkopf maps to the very table that DELETE FROM
            // Kaminkopf addresses.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
    }
}
