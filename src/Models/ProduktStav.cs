/*
 * Holds a date and a text as two settable properties.
 */
using System;

namespace CalsaZa.Models
{
    class ProduktStav
    {
        public DateTime Datum { get; set; }
        public string Text { get; set; }
    }
}
