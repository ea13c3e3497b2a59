/*
 * Entity Framework context for saved calculations and their inputs, input texts and positions,
 * opened through the named "SaveConnection" connection or an explicit connection string.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;



namespace SmartCalc.Calc.EntityFramework
{
    public class SaveDb : DbContext
    {
        public SaveDb() : base("SaveConnection") { }

        public SaveDb(string connectionString) : base(connectionString) { }

        public DbSet<Save> SaveDbSet { get; set; }

        public DbSet<Input> InputDbSet { get; set; }

        public DbSet<InputText> InputTextDbSet { get; set; }

        public DbSet<DtoPosition> PositionDbSet { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without pluralization each table is named exactly like its entity class, e.g. Save
            // maps to table Save rather than Saves.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
    }
}
