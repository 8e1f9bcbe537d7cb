/*
 * Keeps a history of text entries per product ID in produkt_historie.json. Each call reads the
 * whole file, adds the entry unless an equal one exists and rewrites the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalsaZa.Models;
using Newtonsoft.Json;

namespace CalsaZa
{
    public static class ProduktHistorieManager
    {
        private static string Cesta => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "produkt_historie.json");

        // Stejnou změnu (produkt, datum, text) zapíše jen jednou
        public static void UlozZmenu(string produktId, DateTime datum, string text)
        {
            var historie = File.Exists(Cesta)
                ? JsonConvert.DeserializeObject<Dictionary<string, List<ProduktStav>>>(File.ReadAllText(Cesta))
                : new Dictionary<string, List<ProduktStav>>();

            // A new list is put into the dictionary before the Add, so the added entry is saved
            // with it.
            if (!historie.TryGetValue(produktId, out var zaznamy))
            {
                zaznamy = new List<ProduktStav>();
                historie[produktId] = zaznamy;
            }

            // Duplicates must match the DateTime value and the exact text; then nothing is
            // written.
            if (zaznamy.Any(z => z.Datum == datum && z.Text == text)) return;

            zaznamy.Add(new ProduktStav { Datum = datum, Text = text });
            File.WriteAllText(Cesta, JsonConvert.SerializeObject(historie, Formatting.Indented));
        }
    }
}
