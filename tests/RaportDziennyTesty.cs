/*
 * Runs the built report program end to end against a PostgreSQL test database and checks the text
 * file it writes. A class fixture rebuilds and loads the database once for the test class. Each
 * test then writes a parameter file into its own temporary folder, starts the program under mono
 * with that file and a connection string, and checks the exit code and the report text. Exit code
 * 0 comes with a written report, 1 with nothing to print and no file, and 100 with an unreachable
 * database and a deleted report.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace ObiadekWydruki.Tests
{
    // Baza testowa: schemat ze stubs/BazaObiadek.sql i dane z DaneTestowe.sql, ładowane raz na klasę testów
    public class BazaTestowa
    {
        public const string CS = "Host=localhost;Database=obiadek;Username=obiadek;Password=obiadek";

        public BazaTestowa()
        {
            string katalog = AppDomain.CurrentDomain.BaseDirectory;
            // The script drops the dbo and public schemas and recreates an empty public schema
            // before running the two SQL files, so each test class starts from the same data
            // whatever earlier runs left; all the statements go to the server as one command.
            string skrypt  = "drop schema if exists dbo cascade; drop schema public cascade; create schema public;"
                           + File.ReadAllText(Path.Combine(katalog, "BazaObiadek.sql"))
                           + File.ReadAllText(Path.Combine(katalog, "DaneTestowe.sql"));
            using (NpgsqlConnection polaczenie = new NpgsqlConnection(CS))
            {
                polaczenie.Open();
                new NpgsqlCommand(skrypt, polaczenie).ExecuteNonQuery();
            }
        }
    }

    public class RaportDziennyTesty : IClassFixture<BazaTestowa>
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder named by a
        /// fresh Guid, and report and parameter files never clash between tests.
        /// </summary>
        private readonly string katalog = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private string PlikWydruk { get { return Path.Combine(katalog, "raport.txt"); } }

        // Uruchamia program tak jak Obiadek: exe pod Mono, plik parametrów i connection string
        private int Uruchom(int grupa, string dzien, string cs = BazaTestowa.CS)
        {
            string plikParametrow = Path.Combine(katalog, "parametry.xml");
            // In the tests below, GrupaPosilkow 0 yields a report with no group line, and
            // DataNaDzien is the day being reported.
            File.WriteAllText(plikParametrow, "<root><Podmiot>1</Podmiot><KodWydruku>1</KodWydruku><DataWydruku>05-12-2026</DataWydruku>"
                + "<ObiadekWersja>5.2</ObiadekWersja><PlacowkaNazwa>Przedszkole nr 7</PlacowkaNazwa><PlacowkaAdres>ul. Lipowa 3, Kraków</PlacowkaAdres>"
                + "<PlikWydruk>" + PlikWydruk + "</PlikWydruk><GrupaPosilkow>" + grupa + "</GrupaPosilkow><DataNaDzien>" + dzien + "</DataNaDzien></root>");

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObiadekWydruki.exe");
            using (Process proces = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + plikParametrow + "\" \"" + cs + "\"") { UseShellExecute = false }))
            {
                proces.WaitForExit();
                // Every test, including the failing cases, requires the program to have deleted
                // its parameter file before exiting.
                Assert.False(File.Exists(plikParametrow));
                return proces.ExitCode;
            }
        }

        // Wiersze raportu ze zwiniętymi odstępami między kolumnami
        private string Raport()
        {
            // The renderer places fields at twip offsets padded with spaces, so runs of spaces are
            // collapsed to one to let the assertions ignore column widths.
            return Regex.Replace(File.ReadAllText(PlikWydruk), " +", " ");
        }

        [Fact]
        public void RaportZbiorczyWszystkichPosilkow()
        {
            Assert.Equal(0, Uruchom(0, "01-12-2026"));

            string raport = Raport();
            Assert.Contains("RAPORT DZIENNY ZBIORCZY z dnia 01-12-2026 OBIADEK 5.2", raport);
            Assert.Contains("Placówka: Przedszkole nr 7 Wydruk: 05-12-2026 ", raport);
            Assert.Contains("ul. Lipowa 3, Kraków", raport);
            Assert.DoesNotContain("grupy:", raport);
            // Stawka = wartość / osoby, 2 miejsca; udział w stawce dziennej 16.00, 3 miejsca; od zera
            Assert.Contains("Śniadanie 6 4 0 15.05 1.51 9.438", raport);
            // 201.60 / 15 = 13.44 and 13.44 / 16.00 × 100 = 84; Contains also matches a longer
            // text such as 84.000.
            Assert.Contains("Obiad 14 1 0 201.60 13.44 84.00", raport);
            // 5.25 / 5 = 1.05 and 1.05 / 16.00 × 100 = 6.5625, which rounds half away from zero to
            // 6.563.
            Assert.Contains("Podwieczorek 5 0 0 5.25 1.05 6.563", raport);
            // Odpad talerzowy ważony osobami: (6*0.1 + 4*0.2 + 14*0.1 + 1*0.2) / 25 = 0.12; norma 3 spoza grupy norm pominięta
            Assert.Contains("1 Chleb 1.000 2500.00 2200.00000", raport);
            Assert.Contains("1 Masło 0.200 1400.00 1232.00000", raport);
            Assert.Contains("2 Ziemniaki 1.500 1200.00 1056.00000", raport);
            Assert.Contains("2 Zupa 3.000 1500.00 1320.00000", raport);
            Assert.Contains("3 Jogurt 0.750 450.00 396.00000", raport);
            // Masa: 1.2/10 + 4.5/15 + 0.75/5
            Assert.Contains("Wartość osobodnia: 16.00 Masa osobodnia: 0.570", raport);
        }

        [Fact]
        public void RaportZbiorczyJednejGrupy()
        {
            // Group 2 limits the report to its own meals: Podwieczorek alone makes up the daily
            // rate of 1.05, so its share is 100 (Contains also matches 100.000). Jogurt's net
            // value of 225.00000, unlike 396.00000 in the full report, shows that the waste
            // weighting depends on which meals are included.
            Assert.Equal(0, Uruchom(2, "01-12-2026"));

            string raport = Raport();
            Assert.Contains("Raport sporządzony dla posiłków grupy: Żłobek", raport);
            Assert.Contains("Podwieczorek 5 0 0 5.25 1.05 100", raport);
            Assert.Contains("3 Jogurt 0.750 450.00 225.00000", raport);
            Assert.DoesNotContain("Obiad", raport);
            Assert.DoesNotContain("Chleb", raport);
            Assert.Contains("Wartość osobodnia: 1.05 Masa osobodnia: 0.150", raport);
        }

        /// <summary>
        /// Both cases leave nothing to print, a day with no issues and a group with no meal types,
        /// and the program must then exit with 1 without creating a report file.
        /// </summary>
        [Theory]
        [InlineData(0, "02-12-2026")]                                        // dzień bez wydań
        [InlineData(3, "01-12-2026")]                                        // grupa bez typów posiłków
        public void BrakWydanDaje1IBrakPliku(int grupa, string dzien)
        {
            Assert.Equal(1, Uruchom(grupa, dzien));
            Assert.False(File.Exists(PlikWydruk));
        }

        [Fact]
        public void BazaNieosiagalnaDaje100IUsuwaWydruk()
        {
            // A stale report is written first, so the check below proves the program deletes an
            // existing report when the database fails, and not merely that it writes none.
            File.WriteAllText(PlikWydruk, "stary wydruk");
            // Port 1 makes the connection fail, which the program must report with exit code 100.
            Assert.Equal(100, Uruchom(0, "01-12-2026", "Host=localhost;Port=1;Database=obiadek"));
            Assert.False(File.Exists(PlikWydruk));
        }
    }
}
