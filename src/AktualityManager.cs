/*
 * Reads two RSS feeds, whose URLs come from the app settings keys NovinkyFeedUrl and
 * ProduktyFeedUrl, and turns each item into a Zmena tagged "Novinka" or "Produkt". It also saves
 * and loads lists of Zmena and Aktualita as indented JSON files in a data folder under the
 * application base directory. InicializujSoubory must run before the first save, because Uloz
 * writes without creating the folder.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CalsaZa.Models;
using MELSANO_shop;
using Newtonsoft.Json;

namespace CalsaZa
{
    public static class AktualityManager
    {
        /// <summary>
        /// Namespace of the g:id and g:availability elements, which hold the product ID and the
        /// availability text.
        /// </summary>
        private static readonly XNamespace GoogleNs = "http://base.google.com/ns/1.0";

        /// <summary>
        /// Recomputed on every access, so all paths follow the current base directory.
        /// </summary>
        private static string Slozka => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private static string CestaZmen => Path.Combine(Slozka, "zmeny.json");
        private static string CestaAktualit => Path.Combine(Slozka, "aktuality.json");

        public static void InicializujSoubory()
        {
            Directory.CreateDirectory(Slozka);
            // Creates empty files only where they are missing, so existing data is never
            // overwritten here.
            if (!File.Exists(CestaZmen)) UlozZmeny(new List<Zmena>());
            if (!File.Exists(CestaAktualit)) UlozAktuality(new List<Aktualita>());
        }

        public static List<Zmena> ZiskejZmenyZNovinek(DateTime od)
        {
            return NactiFeed(ConfigurationManager.AppSettings["NovinkyFeedUrl"], "Novinka", od);
        }

        public static List<Zmena> ZiskejZmenyZFeedu(DateTime od)
        {
            return NactiFeed(ConfigurationManager.AppSettings["ProduktyFeedUrl"], "Produkt", od);
        }

        public static List<Zmena> ZiskejVsechnyZmeny(DateTime od)
        {
            // Both feeds are downloaded on every call; news items come first, and nothing is
            // de-duplicated.
            return ZiskejZmenyZNovinek(od).Concat(ZiskejZmenyZFeedu(od)).ToList();
        }

        public static void UlozZmeny(List<Zmena> zmeny)
        {
            Uloz(CestaZmen, zmeny);
        }

        public static List<Zmena> NactiZmeny()
        {
            return Nacti<Zmena>(CestaZmen);
        }

        public static void UlozAktuality(List<Aktualita> aktuality)
        {
            Uloz(CestaAktualit, aktuality);
        }

        public static List<Aktualita> NactiAktuality()
        {
            return Nacti<Aktualita>(CestaAktualit);
        }

        // RSS 2.0 obchodu: položky od zadaného data
        private static List<Zmena> NactiFeed(string url, string typ, DateTime od)
        {
            // A missing element gives a null string, except pubDate, where DateTime.Parse throws
            // and the whole feed load fails. Items dated exactly at od are kept.
            return XDocument.Load(url).Descendants("item")
                .Select(item => new Zmena
                {
                    Id = (string)item.Element("guid"),
                    ProduktId = (string)item.Element(GoogleNs + "id"),
                    Typ = typ,
                    Nazev = (string)item.Element("title"),
                    Url = (string)item.Element("link"),
                    DostupnostText = (string)item.Element(GoogleNs + "availability"),
                    DatumZmeny = DateTime.Parse((string)item.Element("pubDate"), CultureInfo.InvariantCulture)
                })
                .Where(z => z.DatumZmeny >= od)
                .ToList();
        }

        private static List<T> Nacti<T>(string cesta)
        {
            if (!File.Exists(cesta)) return new List<T>();
            // A missing file or JSON content of null both give an empty list rather than null.
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(cesta)) ?? new List<T>();
        }

        private static void Uloz<T>(string cesta, List<T> seznam)
        {
            // Replaces the whole file with the given list.
            File.WriteAllText(cesta, JsonConvert.SerializeObject(seznam, Formatting.Indented));
        }
    }
}
