/*
 * One news message as shown to the user: title, description, link, date, optional deletion time
 * and a read flag.
 */
using System;

namespace MELSANO_shop
{
    public class Aktualita
    {
        public string Id { get; set; }
        public string Titulek { get; set; }
        public string Popis { get; set; }
        public string Url { get; set; }
        public DateTime Datum { get; set; }
        public DateTime? CasSmazani { get; set; }
        public bool JePrectena { get; set; }
    }
}
