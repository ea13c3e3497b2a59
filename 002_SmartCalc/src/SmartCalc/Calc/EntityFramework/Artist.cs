/*
 * Entity for an artist and its albums; the constructor starts Albums as an empty list, so callers
 * can add albums without a null check.
 */
using System.Collections.Generic;

namespace SmartCalc.Calc.EntityFramework
{
    public class Artist
    {
        public Artist()
        {
            Albums = new List<Album>();
        }

        public long ArtistId { get; set; }

        public string Name { get; set; }

        public virtual ICollection<Album> Albums { get; set; }
    }
}
