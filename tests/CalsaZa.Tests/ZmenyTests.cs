/*
 * Tests the stored changes and the messages built from them. It checks which feed items are saved
 * and with what fields, how message ids are formed, and that read and deleted marks still hold
 * after startup runs again. It also checks that product history is written only once per change.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using static CalsaZa.Tests.Prostredi;

namespace CalsaZa.Tests
{
    public class ZmenyTests
    {
        [Fact]
        public void Start_UlozZmenyZObouFeeduOdKontrolnihoData_ChybejiciSouborJePrazdny()
        {
            Spust();
            var zmeny = AktualityManager.NactiZmeny();

            // News feed first, then products in feed order, not sorted by date: p-2 (1 Dec) comes
            // after n-2 (20 Nov). The older n-1 is dropped by the control date.
            Assert.Equal(new[] { "n-2", "p-2", "p-1" }, zmeny.Select(z => z.Id));
            Assert.Equal(("Novinka", null, null), (zmeny[0].Typ, zmeny[0].ProduktId, zmeny[0].DostupnostText));
            var bundy = zmeny[1];
            Assert.Equal(("Produkt", "102", "Bundy zimní mix", "https://shop.example/produkt/bundy", "in stock"),
                (bundy.Typ, bundy.ProduktId, bundy.Nazev, bundy.Url, bundy.DostupnostText));
            // The GMT pubDate is compared in UTC, so the machine's time zone does not matter.
            Assert.Equal(new DateTime(2026, 12, 1, 7, 0, 0, DateTimeKind.Utc), bundy.DatumZmeny.ToUniversalTime());

            // A missing zmeny.json yields an empty list, not an exception.
            File.Delete(Path.Combine(Data, "zmeny.json"));
            Assert.Empty(AktualityManager.NactiZmeny());
        }

        [Fact]
        public void NoveZpravy_PrectenaASmazanaSeUzNenabizejiAniPoRestartu()
        {
            Spust();
            var zpravy = ZmenaAnalyzer.ZiskejNoveZpravyKZobrazeni();

            Assert.Equal(new[] { "[Produkt] Bundy zimní mix", "[Novinka] Nová kolekce", "[Produkt] Džíny mix" },
                zpravy.Select(z => z.Titulek));
            Assert.Equal("Dostupnost: out of stock", zpravy[2].Popis);
            using (var sha256 = SHA256.Create())
            {
                // The id is the lowercase hex SHA-256 of "title|url" encoded as UTF-8.
                var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes("Bundy zimní mix|https://shop.example/produkt/bundy"));
                Assert.Equal(BitConverter.ToString(hash).Replace("-", "").ToLower(), zpravy[0].Id);
            }

            ZmenaAnalyzer.OznacZpravuJakoPrectenou(zpravy[0].Id);
            ZmenaAnalyzer.OznacZpravuJakoSmazanou(zpravy[1].Id);
            // Startup runs again on the kept data folder. The read Bundy and the deleted news item
            // stay gone, and only Džíny remains.
            Spust(noveData: false);

            Assert.Equal(new[] { zpravy[2].Id }, ZmenaAnalyzer.ZiskejNoveZpravyKZobrazeni().Select(z => z.Id));
        }

        [Fact]
        public void HistorieProduktu_KazdaZmenaSeZapiseJednou()
        {
            Spust();
            // A second call must not add duplicate history records.
            ZmenaAnalyzer.ZiskejNoveZpravyKZobrazeni();
            ZmenaAnalyzer.ZiskejNoveZpravyKZobrazeni();

            var historie = JObject.Parse(File.ReadAllText(Path.Combine(Data, "produkt_historie.json")));
            Assert.Equal(3, historie.Count);
            // Three entries, each holding exactly one record, each formatted as "[Produkt] title –
            // availability".
            Assert.All(historie.Properties(), p => Assert.Single(p.Value));
            Assert.Equal("[Produkt] Bundy zimní mix – in stock", (string)historie["102"][0]["Text"]);
        }
    }
}
