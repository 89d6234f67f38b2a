/*
 * Pairs a partner name with an image file named after it, and builds the fixed partner list. Each
 * call to GetPartners creates a new list of twelve entries in the same order, so a caller can
 * change its copy without affecting other callers.
 */
using System.Collections.Generic;

namespace CytaDex
{
    public class Partner
    {
        public string Name { get; set; }
        /// <summary>
        /// Derived on each read and never stored: a Name of "x" gives "x.png", and a null Name
        /// gives ".png".
        /// </summary>
        public string Logo { get => Name + ".png"; }


        public List<Partner> GetPartners()
        {
            List<Partner> list = new List<Partner>();
            Partner partner = new Partner();

            partner = new Partner { Name = "biosan" };
            list.Add(partner);
            partner = new Partner { Name = "parmer" };
            list.Add(partner);
            partner = new Partner { Name = "eppendorf" };
            list.Add(partner);
            partner = new Partner { Name = "fisher" };
            list.Add(partner);
            partner = new Partner { Name = "honeywell" };
            list.Add(partner);
            partner = new Partner { Name = "isolab" };
            list.Add(partner);
            partner = new Partner { Name = "kern" };
            list.Add(partner);
            partner = new Partner { Name = "liston" };
            list.Add(partner);
            partner = new Partner { Name = "marienfeld" };
            list.Add(partner);
            partner = new Partner { Name = "ika" };
            list.Add(partner);
            partner = new Partner { Name = "roth" };
            list.Add(partner);
            partner = new Partner { Name = "burkle" };
            list.Add(partner);
            return list;
        }
    }
}
