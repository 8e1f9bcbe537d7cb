/*
 * Turns detected product changes into news items and tracks which items the user has read or
 * deleted. ZiskejNoveZpravyKZobrazeni loads the changes and the saved news, creates items for
 * changes whose ID is not saved yet, and drops IDs that are saved as read or deleted or are listed
 * as ignored, newest first. Marking an item as read or deleted finds it in the saved list, or
 * takes it from the pending items and appends it, then sets the flag or the deletion time and
 * saves the whole list. IDs are a SHA-256 of the trimmed name and URL, so the same name and URL
 * always give the same ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MELSANO_shop;
using CalsaZa.Models;

namespace CalsaZa
{
    public static class ZmenaAnalyzer
    {
        public static List<Aktualita> ZiskejNoveZpravyKZobrazeni()
        {
            var zmeny = AktualityManager.NactiZmeny();
            var existujiciAktuality = AktualityManager.NactiAktuality();
            var noveZpravy = GenerujAktualityZeZmen(zmeny, existujiciAktuality);

            var uzZpracovaneIds = existujiciAktuality
                .Where(a => a.CasSmazani != null || a.JePrectena)
                .Select(a => a.Id)
                .ToHashSet();
            // Ignored IDs from the JSON file join the same set, so one lookup per item covers
            // read, deleted and ignored messages.
            uzZpracovaneIds.UnionWith(IgnorovaneZpravyManager.NactiIgnorovane());

            return noveZpravy
                .Where(z => !uzZpracovaneIds.Contains(z.Id))
                .OrderByDescending(z => z.Datum)
                .ToList();
        }

        public static List<Aktualita> GenerujAktualityZeZmen(List<Zmena> noveZmeny, List<Aktualita> existujiciAktuality)
        {
            var vysledek = new List<Aktualita>();

            foreach (var zmena in noveZmeny)
            {
                if (string.IsNullOrEmpty(zmena.Id))
                {
                    zmena.Id = zmena.Url.GetHashCode().ToString();
                }

                string id = IdHelper.VytvorId(zmena.Nazev, zmena.Url);

                // Any saved item with the same ID prevents a new one, whether it is read, deleted
                // or neither.
                bool jizExistujeZprava = existujiciAktuality.Any(a => a.Id == id);
                bool jeSmazana = existujiciAktuality.Any(a => a.Id == id && a.CasSmazani != null && a.CasSmazani >= zmena.DatumZmeny);

                if (!jizExistujeZprava && !jeSmazana)
                {
                    var aktualita = new Aktualita
                    {
                        Id = id,
                        Titulek = $"[{zmena.Typ}] {zmena.Nazev}",
                        Popis = $"Dostupnost: {zmena.DostupnostText}",
                        Url = zmena.Url,
                        Datum = zmena.DatumZmeny
                    };

                    vysledek.Add(aktualita);

                    var produktIdKey = !string.IsNullOrEmpty(zmena.ProduktId)
                        ? zmena.ProduktId
                        : zmena.Url.GetHashCode().ToString();

                    var zpravaText = $"[{zmena.Typ}] {zmena.Nazev} – {zmena.DostupnostText}";
                    // Runs for each generated item every time pending news is recomputed. The
                    // history key falls back to the URL's hash code when ProduktId is empty.
                    ProduktHistorieManager.UlozZmenu(produktIdKey, zmena.DatumZmeny, zpravaText);
                }
            }

            return vysledek;
        }

        public static void OznacZpravuJakoPrectenou(string id)
        {
            var vsechny = AktualityManager.NactiAktuality();
            var existujici = vsechny.FirstOrDefault(a => a.Id == id);

            if (existujici == null)
            {
                // An item that is not saved yet is looked up among the pending ones, so marking it
                // also saves it. An unknown ID changes nothing.
                var nova = ZiskejNoveZpravyKZobrazeni().FirstOrDefault(a => a.Id == id);
                if (nova != null)
                {
                    // přidáme ji do seznamu, abychom si ji mohli označit
                    vsechny.Add(nova);
                    existujici = nova;
                }
            }

            if (existujici != null)
            {
                existujici.JePrectena = true;
                AktualityManager.UlozAktuality(vsechny);
            }
        }

        public static void OznacZpravuJakoSmazanou(string id)
        {
            var vsechny = AktualityManager.NactiAktuality();
            var existujici = vsechny.FirstOrDefault(a => a.Id == id);

            if (existujici == null)
            {
                var nova = ZiskejNoveZpravyKZobrazeni().FirstOrDefault(a => a.Id == id);
                if (nova != null)
                {
                    vsechny.Add(nova);
                    existujici = nova;
                }
            }

            if (existujici != null)
            {
                // Uses the local current time. The deleted item stays in the saved list, so it is
                // filtered out later.
                existujici.CasSmazani = DateTime.Now;
                AktualityManager.UlozAktuality(vsechny);
            }
        }

        public static class IdHelper
        {
            public static string VytvorId(string titulek, string url)
            {
                using (var sha256 = SHA256.Create())
                {
                    // Name and URL must be non-null. E.g. " Pump " and "u" hash the text Pump|u,
                    // so surrounding spaces never change the ID. The result is 64 lowercase hex
                    // characters.
                    var input = Encoding.UTF8.GetBytes($"{titulek.Trim()}|{url.Trim()}");
                    var hash = sha256.ComputeHash(input);
                    return BitConverter.ToString(hash).Replace("-", "").ToLower();
                }
            }
        }
    }
}
