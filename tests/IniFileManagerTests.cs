/*
 * Exercises IniFileManager's INI and INF readers and writers, its lookups in the installed and
 * .unp resource trees, its file move between them and its check for a running program. Each test
 * writes its input files with Datei, calls one or more methods and compares exact return values or
 * the file's lines afterwards. The constructor switches the working folder to a fresh temp folder,
 * and Dispose switches back before deleting that folder recursively. So every test starts empty,
 * and the relative paths in the move test resolve inside the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace MyFunc.Tests
{
	// The INI/INF, file and process jobs, on files in a temp folder that is also the working folder:
	// the jobs that upper-case their paths (Windows ignores case) get upper-case relative names in it.
	// All tests that set the working folder stay in this class, so that none runs beside another.
	public class IniFileManagerTests : IDisposable
	{
		private readonly IniFileManager Manager = new IniFileManager();
		/// <summary>
		/// Field initializers run before the constructor body, so this holds the working folder
		/// from before the switch.
		/// </summary>
		private readonly string Vorher = Directory.GetCurrentDirectory();
		private readonly string Ordner = Directory.CreateTempSubdirectory("myfunc").FullName;

		public IniFileManagerTests()
		{
			Directory.SetCurrentDirectory(Ordner);
		}

		public void Dispose()
		{
			Directory.SetCurrentDirectory(Vorher);
			// The working folder is restored first, so the temp folder is no longer the process's
			// current folder when it is deleted.
			Directory.Delete(Ordner, true);
		}

		// Writes a file into the temp folder with Windows' line ends and gives its full path.
		private string Datei(string Name, string Inhalt)
		{
			string Pfad = Path.Combine(Ordner, Name);
			// Inputs are written with "\n" and stored with "\r\n"; File.ReadAllLines in the checks
			// accepts either line end.
			File.WriteAllText(Pfad, Inhalt.Replace("\n", "\r\n"));
			return Pfad;
		}

		[Fact]
		public void INI_Einlesen_gibt_die_TreeOrder_Dateien_und_zuletzt_den_Pfad_der_index_ini()
		{
			Datei("index.ini", "[TreeOrder]\nFile00=Gleise.inf\nFile01=EmptyLine.inf\nFile02=SOURCES.INF\nFile05=Signale.inf\n");
			// EmptyLine.inf and SOURCES.INF are expected to be left out, and the jump from File02
			// to File05 does not end the list.
			Assert.Equal(new[] { "Gleise.inf", "Signale.inf", Ordner + @"\index.ini" }, Manager.INI_Einlesen(Ordner, 0, 17));
			// A folder without index.ini yields an empty array.
			Assert.Empty(Manager.INI_Einlesen(Path.Combine(Ordner, "fehlt"), 0, 17));
		}

		[Fact]
		public void INF_Schreiben_Einzeln_Wert_schreibt_Text_in_Anfuehrungszeichen_und_Zahlen_ohne()
		{
			string Pfad = Datei("Kat.inf", "[Kat00]\nName_GER=\"Alt\"\nIcon=\"a.bmp\"\n");
			Manager.INF_Schreiben_Einzeln_Wert(Pfad, "Kat00", "name_ger", "Neu", false);
			Manager.INF_Schreiben_Einzeln_Wert(Pfad, "Kat00", "Types", "5", true);
			// "name_ger" replaces the Name_GER line, so keys match ignoring case, and the line
			// takes the caller's spelling. A new key goes at the end of the section, quoted when
			// the last argument is false and bare when it is true.
			Assert.Equal(new[] { "[Kat00]", "name_ger=\"Neu\"", "Icon=\"a.bmp\"", "Types=5" }, File.ReadAllLines(Pfad));
		}

		[Fact]
		public void INF_Eintrag_Schreiben_fuellt_den_ersten_Abschnitt_ohne_Name_GER()
		{
			string Pfad = Datei("Kat.inf", "[Kat00]\nName_GER=\"Wurzel\"\n[Kat01]\nName_GER=\"Eins\"\n[Kat02]\nIcon=\"b.bmp\"\n");
			Assert.Equal("Kat02", Manager.INF_Eintrag_Schreiben(Pfad, "Kat.inf", "Brücken", "3"));
			// No section lacks Name_GER any more, so a new Kat03 is appended. Its empty Types
			// argument writes no Types line.
			Assert.Equal("Kat03", Manager.INF_Eintrag_Schreiben(Pfad, "Kat.inf", "Tunnel", ""));
			Assert.Equal(new[] { "[Kat00]", "Name_GER=\"Wurzel\"", "[Kat01]", "Name_GER=\"Eins\"",
				"[Kat02]", "Icon=\"b.bmp\"", "Name_ENG=\"Brücken\"", "Name_GER=\"Brücken\"", "Name_FRA=\"Brücken\"", "Name_POL=\"Brücken\"", "FilterSection=\"Kat02\"", "Types=3",
				"[Kat03]", "Name_ENG=\"Tunnel\"", "Name_GER=\"Tunnel\"", "Name_FRA=\"Tunnel\"", "Name_POL=\"Tunnel\"", "FilterSection=\"Kat03\"" }, File.ReadAllLines(Pfad));
		}

		[Fact]
		public void INF_ScanPath_Aktualisieren_schreibt_die_Liste_bis_LEER_in_den_Abschnitt_der_FilterSection()
		{
			string Pfad = Datei("Kat.inf", "[Kat00]\nName_GER=\"Wurzel\"\n[Kat01]\nFilterSection=\"Kat01\"\n[Kat02]\nFilterSection=\"Kat02\"\nScanPath1=\"alt\"\n\n[Kat03]\nFilterSection=\"Kat03\"\n");
			Manager.INF_ScanPath_Aktualisieren(Pfad, new List<string> { @"Temp\Modelle", "Zwei", "LEER", "Nicht" }, "Kat02");
			Assert.Equal(new[] { "[Kat00]", "Name_GER=\"Wurzel\"", "[Kat01]", "FilterSection=\"Kat01\"",
				"[Kat02]", "FilterSection=\"Kat02\"", @"ScanPath1=Temp\Modelle", "ScanPath2=Zwei", "", "[Kat03]", "FilterSection=\"Kat03\"" }, File.ReadAllLines(Pfad));
		}

		[Fact]
		public void EintragLoeschen_und_AbschnittLoeschen_lassen_alles_andere_stehen()
		{
			string Pfad = Datei("index.ini", "[TreeOrder]\nFile00=a.inf\nFile01=b.inf\n[Alt]\nX=1\n[Rest]\nY=2\n");
			Manager.EintragLoeschen("TreeOrder", "File00", Pfad);
			Manager.AbschnittLoeschen("alt", Pfad);
			// "alt" matches [Alt] ignoring case, and the section goes with all its lines up to the
			// next header.
			Assert.Equal(new[] { "[TreeOrder]", "File01=b.inf", "[Rest]", "Y=2" }, File.ReadAllLines(Pfad));
		}

		[Fact]
		public void IniModell_Beschreibung_geschrieben_und_gelesen()
		{
			Directory.CreateDirectory("MODELLE");
			Datei("MODELLE/LOK.INI", "[FileInfo]\nName_GER=\"Lok\"\nDescription_GER=\"Alt\"\nPdfDoc_GER=\"lok.pdf\"\nCreator_Model=\"Anna\"\nDeployment_Start=1950\nDeployment_End=1980\n");
			Assert.Equal("Ok", Manager.IniModellSchreiben_Beschreibung(@"Modelle\Lok.3dm", "Neu"));
			// The INI is found from the model path by swapping the extension and upper-casing the
			// path. The read gives Name, description, PDF, creator, start year, end year and the
			// INI path, joined by "-##-".
			Assert.Equal(@"Lok-##-Neu-##-lok.pdf-##-Anna-##-1950-##-1980-##-MODELLE\LOK.INI", Manager.IniModellLesen_Beschreibung(@"Modelle\Lok.3dm"));
		}

		[Fact]
		public void INF_Lesen_gibt_die_Namen_bis_zur_ersten_Luecke_und_dann_den_Praefix()
		{
			string Pfad = Datei("Kat.inf", "[Kat00]\nName_GER=\"Wurzel\"\nName_ENG=\"Root\"\n[Kat01]\nName_GER=\"Eins\"\nName_ENG=\"One\"\n[Kat03]\nName_GER=\"Drei\"\n");
			// Kat02 is missing, so reading stops after Kat01 and the section prefix "Kat" comes
			// last. DE reads Name_GER, EN reads Name_ENG.
			Assert.Equal(new[] { "Wurzel", "Eins", "Kat" }, Manager.INF_Lesen(Pfad, "DE"));
			Assert.Equal(new[] { "Root", "One", "Kat" }, Manager.INF_Lesen(Pfad, "EN"));
			string Ersteller = Datei("creator_model.inf", "[Ersteller000]\nName_GER=\"Alle\"\n[Ersteller001]\nName=\"Anna\"\n[Ersteller002]\nName=\"Bert\"\n");
			// In this file only the first section uses Name_GER; the later ones are read from
			// their Name key.
			Assert.Equal(new[] { "Alle", "Anna", "Bert", "Ersteller" }, Manager.INF_Lesen(Ersteller, "DE"));
			// A path with no file is expected to come back as its file name alone.
			Assert.Equal(new[] { "CDIn" }, Manager.INF_Lesen(Path.Combine(Ordner, "CDIn"), "DE"));
		}

		[Fact]
		public void INF_Icon_Lesen_gibt_den_Icon_Eintrag_des_ersten_Abschnitts()
		{
			string Pfad = Datei("Kat.inf", "[Kat00]\nName_GER=\"Wurzel\"\nIcon=\"wurzel.bmp\"\n[Kat01]\nIcon=\"eins.bmp\"\n");
			// The value comes back without its quotes.
			Assert.Equal("wurzel.bmp", Manager.INF_Icon_Lesen(Pfad, "Kat00"));
		}

		[Fact]
		public void DummyErmitteln_nimmt_die_unp_Kopie_vor_der_installierten()
		{
			string Pfad = Path.Combine(Ordner, "Resourcen");
			Assert.Null(Manager.DummyErmitteln(Pfad));
			string Installiert = Datei(@"Resourcen\Signale\Signale\Signal_unsichtbar.3dm", "");
			Assert.Equal(Installiert, Manager.DummyErmitteln(Pfad));
			string Entpackt = Datei(@"Resourcen.unp\Signale\Signale\Signal_unsichtbar.3dm", "");
			// Once both copies exist, the .unp one is preferred.
			Assert.Equal(Entpackt, Manager.DummyErmitteln(Pfad));
		}

		[Fact]
		public void ResourcenEntpakt_findet_DAMPFLOK89_entpackt_oder_installiert()
		{
			string Pfad = Path.Combine(Ordner, "Resourcen");
			Assert.False(Manager.ResourcenEntpakt(Pfad));
			string Entpackt = Datei(@"Resourcen.unp\Rollmaterial\Schiene\Lokomotiven\DAMPFLOK89.3dm", "");
			Assert.True(Manager.ResourcenEntpakt(Pfad));
			File.Delete(Entpackt);
			Datei(@"Resourcen\Rollmaterial\Schiene\Lokomotiven\DAMPFLOK89.3dm", "");
			// The installed copy is enough once the .unp one is deleted.
			Assert.True(Manager.ResourcenEntpakt(Pfad));
		}

		[Fact]
		public void DateiVerschieben_ersetzt_aeltere_Modelle_und_verschiebt_die_INI_immer()
		{
			// Installed and older: the .unp model replaces it.
			File.WriteAllText(@"RES\LOK.3DM", "alt");
			// The pause gives the .unp model a later write time than the installed one, and
			// DateiVerschieben compares the two times.
			Thread.Sleep(20);
			File.WriteAllText(@"RES.UNP\LOK.3DM", "neu");
			File.WriteAllText(@"RES.UNP\LOK.INI", "ini neu");
			Assert.True(Manager.DateiVerschieben(@"RES.UNP\LOK.3DM"));
			Assert.Equal("neu", File.ReadAllText(@"RES\LOK.3DM"));
			Assert.Equal("ini neu", File.ReadAllText(@"RES\LOK.INI"));
			Assert.False(File.Exists(@"RES.UNP\LOK.3DM") || File.Exists(@"RES.UNP\LOK.INI"));
			// Installed and newer: it stays, the INI replaces the installed one all the same.
			File.WriteAllText(@"RES.UNP\ZUG.3DM", "aelter");
			File.WriteAllText(@"RES.UNP\ZUG.INI", "ini aelter");
			Thread.Sleep(20);
			File.WriteAllText(@"RES\ZUG.3DM", "neuer");
			File.WriteAllText(@"RES\ZUG.INI", "ini installiert");
			Assert.True(Manager.DateiVerschieben(@"RES.UNP\ZUG.3DM"));
			Assert.Equal("neuer", File.ReadAllText(@"RES\ZUG.3DM"));
			Assert.Equal("ini aelter", File.ReadAllText(@"RES\ZUG.INI"));
			Assert.False(File.Exists(@"RES.UNP\ZUG.INI"));
			// Not yet installed: model and INI are moved in.
			File.WriteAllText(@"RES.UNP\WAGEN.3DM", "wagen");
			File.WriteAllText(@"RES.UNP\WAGEN.INI", "ini wagen");
			// False here against true above: the result tells whether an installed model existed,
			// not whether the model was moved.
			Assert.False(Manager.DateiVerschieben(@"RES.UNP\WAGEN.3DM"));
			Assert.Equal("wagen", File.ReadAllText(@"RES\WAGEN.3DM"));
			Assert.Equal("ini wagen", File.ReadAllText(@"RES\WAGEN.INI"));
			Assert.False(File.Exists(@"RES.UNP\WAGEN.3DM") || File.Exists(@"RES.UNP\WAGEN.INI"));
		}

		[Fact]
		public void EEP_Check_erkennt_das_laufende_64_Bit_Programm_seiner_Version()
		{
			string Programm = Path.Combine(Ordner, "EEP17x64");
			// A copy of sleep under the name EEP17x64 runs as a process of that name, and 30
			// seconds keeps it alive through both checks.
			File.Copy("/bin/sleep", Programm);
			using Process Eep = Process.Start(Programm, "30");
			try
			{
				Assert.True(Manager.EEP_Check(17));
				Assert.False(Manager.EEP_Check(16));
			}
			finally
			{
				// Killing and waiting ends the process before Dispose deletes the folder that
				// holds its program file.
				Eep.Kill();
				Eep.WaitForExit();
			}
		}
	}
}
