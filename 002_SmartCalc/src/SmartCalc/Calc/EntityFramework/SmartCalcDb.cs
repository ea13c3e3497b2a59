/*
 * Entity Framework context over the "DefaultConnection" database, giving access to articles, parts
 * lists, price list entries, Kaminkopf prices, and test cases with their inputs and positions.
 * OnModelCreating ties the child lists of Testcase to their tables and makes position IDs
 * database-generated.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;



namespace SmartCalc.Calc.EntityFramework
{
    public class SmartCalcDb : DbContext
    {
        public SmartCalcDb() : base("DefaultConnection") { }

        public DbSet<Artikel> ArtikelDbSet { get; set; }

        public DbSet<ArtikelStueckliste> ArtikelStuecklisteDbSet { get; set; }

        public DbSet<PreislistenArtikel> PreislistenArtikelDbSet { get; set; }

        public DbSet<Kaminkopf> KaminkopfDbSet { get; set; }

        public DbSet<Testcase> TestcaseDbSet { get; set; }

        public DbSet<Input> InputDbSet { get; set; }

        public DbSet<DtoPosition> PositionDbSet { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Tables are named exactly like the entity classes, with no plural forms.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // Every Input must belong to a test case, and its own ID property serves as the
            // foreign key to Testcase.ID.
            modelBuilder.Entity<Testcase>().HasMany(t => t.KeyValueList).WithRequired().HasForeignKey(i => i.ID);
            // The three DtoPosition lists share one table and are kept apart by three optional
            // foreign key columns, PositionListID, PartListID and SpecialListID.
            modelBuilder.Entity<Testcase>().HasMany(t => t.PositionList).WithOptional().Map(m => m.MapKey("PositionListID"));
            modelBuilder.Entity<Testcase>().HasMany(t => t.PartList).WithOptional().Map(m => m.MapKey("PartListID"));
            modelBuilder.Entity<Testcase>().HasMany(t => t.SpecialList).WithOptional().Map(m => m.MapKey("SpecialListID"));
            // Position IDs are generated by the database on insert, so new positions need no ID
            // set beforehand.
            modelBuilder.Entity<DtoPosition>().HasKey(p => p.ID).Property(p => p.ID).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
        }
    }
}
