/*
 * Window that lists news messages from ZmenaAnalyzer as teal panels, newest first, each with
 * Zobrazit, Smazat and Ignorovat buttons. Only messages without a deletion time and dated at or
 * after the notification control's KontrolniDatum are shown. Every button, including the bottom
 * one that clears all ignored messages, runs its action, then rebuilds the list and passes the new
 * count to the notification control's AktualizujPocetZprav.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MELSANO_shop;

namespace CalsaZa
{
    public class FormAktuality : Form
    {
        /// <summary>
        /// Supplies the cut-off date and receives the message count after each action.
        /// </summary>
        private readonly TopBarNotificationControl notifikace;
        private readonly FlowLayoutPanel seznam;

        public FormAktuality(TopBarNotificationControl notifikace)
        {
            this.notifikace = notifikace;

            Text = "Aktuality";
            Size = new Size(600, 700);
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = new Font("Segoe UI", 10);

            seznam = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false
            };
            Controls.Add(seznam);

            var obnovitButton = VytvorTlacitko("Obnovit ignorované", IgnorovaneZpravyManager.VymazVsechny);
            obnovitButton.Dock = DockStyle.Bottom;
            obnovitButton.Height = 36;
            // Added after the Fill panel, so it lies lower in the z-order and is docked first; the
            // list then fills only the space above it.
            Controls.Add(obnovitButton);

            // The count is discarded here, so opening the window does not update the notification.
            NactiZpravy();
        }

        // Stejný výběr jako tlačítko notifikace; vrací počet zpráv
        private int NactiZpravy()
        {
            // A message dated exactly at KontrolniDatum is still shown.
            var zpravy = ZmenaAnalyzer.ZiskejNoveZpravyKZobrazeni()
                .Where(z => z.CasSmazani == null && z.Datum >= notifikace.KontrolniDatum)
                .OrderByDescending(z => z.Datum)
                .ToList();

            // Removes the previous panels so that a rebuild does not append to them.
            seznam.Controls.Clear();
            if (zpravy.Count == 0)
            {
                // The placeholder is not counted: the method still returns 0.
                seznam.Controls.Add(new Label { Text = "Žádné nové zprávy", AutoSize = true, Margin = new Padding(10) });
            }
            foreach (var zprava in zpravy)
            {
                seznam.Controls.Add(VytvorPolozku(zprava));
            }
            return zpravy.Count;
        }

        private Panel VytvorPolozku(Aktualita zprava)
        {
            var polozka = new Panel
            {
                Size = new Size(550, 115),
                BackColor = Color.Teal,
                Margin = new Padding(5)
            };

            polozka.Controls.Add(new Label
            {
                Text = zprava.Titulek,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Location = new Point(10, 5),
                Size = new Size(530, 22)
            });
            polozka.Controls.Add(new Label { Text = zprava.Popis, Location = new Point(10, 30), Size = new Size(530, 20) });
            // "g" gives the short date and short time in the current culture.
            polozka.Controls.Add(new Label { Text = zprava.Datum.ToString("g"), Location = new Point(10, 52), Size = new Size(530, 20) });

            var zobrazitButton = VytvorTlacitko("Zobrazit", () =>
            {
                // The message is marked as read before its detail window opens, without blocking
                // this window.
                ZmenaAnalyzer.OznacZpravuJakoPrectenou(zprava.Id);
                new FormDetailZmeny(zprava.Url).Show();
            });
            var smazatButton = VytvorTlacitko("Smazat", () => ZmenaAnalyzer.OznacZpravuJakoSmazanou(zprava.Id));
            var ignorovatButton = VytvorTlacitko("Ignorovat", () => IgnorovaneZpravyManager.PridatIgnorovanou(zprava.Id));

            // Buttons are 100 pixels wide with 10-pixel gaps, at 10, 120 and 230. At y 78 they sit
            // below the date label, which ends at 72, inside the 115-pixel panel.
            zobrazitButton.Location = new Point(10, 78);
            smazatButton.Location = new Point(120, 78);
            ignorovatButton.Location = new Point(230, 78);
            polozka.Controls.AddRange(new Control[] { zobrazitButton, smazatButton, ignorovatButton });
            return polozka;
        }

        // Po každé akci znovu sestaví seznam a oznámí notifikaci počet zbylých zpráv
        private Button VytvorTlacitko(string text, Action akce)
        {
            var tlacitko = new Button
            {
                Text = text,
                Size = new Size(100, 30),
                BackColor = Color.Black,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                Font = new Font("Segoe UI", 9, FontStyle.Bold)
            };
            tlacitko.Click += (s, e) =>
            {
                // The action runs first; if it throws, the list is not rebuilt and the count is
                // not sent.
                akce();
                // The rebuild also removes the panel whose button was just clicked.
                notifikace.AktualizujPocetZprav(NactiZpravy());
            };
            return tlacitko;
        }
    }
}
