/*
 * Carries one change record, with identifiers, type, name, link, availability text and change
 * date, as plain settable properties.
 */
using System;
using Newtonsoft.Json.Linq;

namespace CalsaZa.Models
{
    public class Zmena
    {
        public string Id { get; set; }
        public string ProduktId { get; set; }
        public string Typ { get; set; }
        public string Nazev { get; set; }
        public string Url { get; set; }
        public string DostupnostText { get; set; }
        public DateTime DatumZmeny { get; set; }
    }
}
