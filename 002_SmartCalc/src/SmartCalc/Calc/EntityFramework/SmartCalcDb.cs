using System.Collections.Generic;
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
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
    }
}
