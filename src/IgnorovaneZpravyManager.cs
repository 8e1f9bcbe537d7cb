/*
 * Stores the set of ignored message IDs in a JSON file in the application's data folder and reads
 * the file again on every call, so no state is kept in memory. Adding and removing load the whole
 * set, change it and rewrite the file only if the set actually changed. Clearing deletes the file,
 * and later reads treat a missing file as an empty set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace CalsaZa
{
    public static class IgnorovaneZpravyManager
    {
        private static string Cesta => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "ignorovane_zpravy.json");

        public static HashSet<string> NactiIgnorovane()
        {
            if (!File.Exists(Cesta)) return new HashSet<string>();
            var json = File.ReadAllText(Cesta);
            return JsonConvert.DeserializeObject<HashSet<string>>(json) ?? new HashSet<string>();
        }

        public static void PridatIgnorovanou(string id)
        {
            var aktualni = NactiIgnorovane();
            if (!aktualni.Contains(id))
            {
                aktualni.Add(id);
                var json = JsonConvert.SerializeObject(aktualni, Formatting.Indented);
                File.WriteAllText(Cesta, json);
            }
        }

        public static void OdeberIgnorovanou(string id)
        {
            var aktualni = NactiIgnorovane();
            if (aktualni.Remove(id))
            {
                var json = JsonConvert.SerializeObject(aktualni, Formatting.Indented);
                File.WriteAllText(Cesta, json);
            }
        }

        public static void VymazVsechny()
        {
            if (File.Exists(Cesta)) File.Delete(Cesta);
        }
    }
}
