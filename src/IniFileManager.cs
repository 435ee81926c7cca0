/*
 * Finds install paths in the registry, checks for files and running processes, and reads and
 * writes INI-style files next to .3dm models through the kernel32 wrappers. The INF methods share
 * one pattern: the file's first line, brackets removed, names the main section, and cutting its
 * last two characters (three for creator_model.inf and creator_original.inf) gives a base. A
 * zero-padded counter appended to that base names the numbered sections, which are read in turn
 * until one lacks the key. Every read reuses a 1024-space buffer that the wrapper refills, and the
 * value is cut out with the returned length. Text values are written in double quotes, numbers
 * raw.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;


namespace MyFunc
{
	public partial class IniFileManager
	{
		/// <returns>Objekt Mit Pfaden zum Spiel</returns>
		public object StartenHomeNos(int Version)
		{
			// Any Version other than 8 to 11 returns an instance whose fields are all null.
			RegistryKey rkeySubkey;
			var _HomeNos = new Daten_HomeNos();
			rkeySubkey = null;
			RegistryKey rkeyKeyToFind = null;
			// Version 8 always reads the 32-bit view of HKEY_LOCAL_MACHINE; the others use the
			// view matching the OS bitness, and Version 11 then switches to HKEY_CURRENT_USER in
			// that view.
			if (Version == 8)
			{
				rkeySubkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

			}
			else
			{
				if (Environment.Is64BitOperatingSystem)
				{
					rkeySubkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
				}
				else
				{
					rkeySubkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				}
			}
			if (Version == 11)
			{
				if (Environment.Is64BitOperatingSystem)
				{
					rkeySubkey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
				}
				else
				{
					rkeySubkey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
				}
			}

			// Each version tries the plain path first and then the Wow6432Node path; values found
			// under the second overwrite those from the first.
			if (Version == 8)
			{
				// A missing key makes OpenSubKey return null and a missing value makes GetValue
				// return null, so the next member access throws; the empty catch keeps the fields
				// assigned so far and goes on to the next lookup.
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Trend\NOSHOME 8.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();
					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
				// The Wow6432Node path is read through the same view chosen above.
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Wow6432Node\Trend\NOSHOME 8.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();
					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
			}
			// Same two lookups with the 9.00 key names.
			if (Version == 9)
			{
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Trend\NOSHOME 9.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();
					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Wow6432Node\Trend\NOSHOME 9.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();
					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
			}
			// Same two lookups with the 10.00 key names.
			if (Version == 10)
			{
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Trend\NOSHOME 10.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();
					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Wow6432Node\Trend\NOSHOME 10.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();
					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
			}
			// For 11 both lookups run against HKEY_CURRENT_USER, as chosen above.
			if (Version == 11)
			{
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Trend\NOSHOME 11.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();

					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
				try
				{
					rkeyKeyToFind = rkeySubkey.OpenSubKey(@"SOFTWARE\Wow6432Node\Trend\NOSHOME 11.00", false);
					_HomeNos.AppPath = rkeyKeyToFind.GetValue("AppPath").ToString();
					_HomeNos.Directory = rkeyKeyToFind.GetValue("Directory").ToString();
					_HomeNos.Init = rkeyKeyToFind.GetValue("Init").ToString();
					_HomeNos.Modelle = rkeyKeyToFind.GetValue("Modelle").ToString();
					_HomeNos.Parallels = rkeyKeyToFind.GetValue("Parallels").ToString();
					_HomeNos.PathBG = rkeyKeyToFind.GetValue("PathBG").ToString();
					_HomeNos.PathKONL = rkeyKeyToFind.GetValue("PathKONL").ToString();
					_HomeNos.PathKONS = rkeyKeyToFind.GetValue("PathKONS").ToString();
					_HomeNos.PathMOD2 = rkeyKeyToFind.GetValue("PathMOD2").ToString();
					_HomeNos.PathMODL = rkeyKeyToFind.GetValue("PathMODL").ToString();
					_HomeNos.PathMODS = rkeyKeyToFind.GetValue("PathMODS").ToString();
					_HomeNos.PathMOVS = rkeyKeyToFind.GetValue("PathMOVS").ToString();
					_HomeNos.PathMOVL = rkeyKeyToFind.GetValue("PathMOVL").ToString();
				}
				catch (Exception)
				{
				}
			}
			// Returned as object, so callers cast it back to Daten_HomeNos.
			return _HomeNos;
		}

		/// <returns>Pfad zu Datei Dummy.3dm</returns>
		public string DummyErmitteln(string Pfad)
		{
			// The .unp folder is checked second, so when both copies exist its path wins; the
			// result is null when neither exists.
			string functionReturnValue = null;
			if (System.IO.File.Exists(Pfad + @"\Signale\Signale\Signal_unsichtbar.3dm"))
				functionReturnValue = Pfad + @"\Signale\Signale\Signal_unsichtbar.3dm";
			if (System.IO.File.Exists(Pfad + ".unp" + @"\Signale\Signale\Signal_unsichtbar.3dm"))
				functionReturnValue = Pfad + ".unp" + @"\Signale\Signale\Signal_unsichtbar.3dm";
			return functionReturnValue;
		}

		/// <returns>Ob die Resourcen vorhanden sind</returns>
		public bool ResourcenEntpakt(string Pfad)
		{
			// True when one fixed model file exists under either folder; the .unp folder is tried
			// first and the plain folder only if that fails.
			bool boolReturn = false;
			if(System.IO.File.Exists(Pfad + ".unp" + @"\Rollmaterial\Schiene\Lokomotiven\DAMPFLOK89.3dm"))
				boolReturn = true;
			if(!boolReturn)
				if(System.IO.File.Exists(Pfad + @"\Rollmaterial\Schiene\Lokomotiven\DAMPFLOK89.3dm"))
					boolReturn = true;
			return boolReturn;
		}

		/// <summary>
		/// Liest alle Einträge der index.ini Datei ein.
		/// </summary>
		/// <param name="Suchpfad">Verzeichnis der index.ini Datei.(Übergebene Daten werden in Liste Strings geschrieben zurückgegeben)</param>
		/// <param name="Index1">Index für beim öffnen der Sektion auszulesen.</param>
		/// <param name="Version">Erkannte Version</param>
		/// <returns>Liste mit den Einträgen der Ini Datei</returns>
		public List<string> INI_Einlesen(string Suchpfad, int Index1, int Version)
		{
			string sIndex, sIndex1, sIndex2, _Index, Vorgabe;
			List<string> _Liste = new List<string>();
			int Size;
			string Puffer = new string(' ', 1024);
			Size = 0;
			sIndex = "";
			// A missing folder gives an empty list; otherwise the list holds the File values of
			// the TreeOrder section in index.ini.
			if(Microsoft.VisualBasic.FileIO.FileSystem.DirectoryExists(Suchpfad))
			{
				sIndex = Suchpfad + @"\index.ini";
				{
					int forLoopEnd = 300;
					// Keys File00 to File99, then File100 to File300, since the 00 format pads
					// only to two digits; a missing key does not stop the scan.
					for(int i = 0; i <= forLoopEnd; i++)
					{
						sIndex1 = Strings.Format(i, "00");
						sIndex2 = "File" + sIndex1;
						_Index = "TreeOrder";
						Vorgabe = null;
						Size = GetPrivateProfileString(ref _Index, ref sIndex2, ref Vorgabe, ref Puffer, Puffer.Length, ref sIndex);
						// Compared in upper case, so emptyline.inf or Sources.INF are skipped as
						// well, while the value is stored as written.
						string Datei = Strings.UCase(Strings.Left(Puffer, Size));
						if((Datei != "EMPTYLINE.INF") && (Datei != "SOURCES.INF") && (Datei != ""))
							_Liste.Add(Strings.Left(Puffer, Size));
					}
				}
				// The index.ini path is always the last item, also when no entries were found.
				_Liste.Add(sIndex);
			}
			return _Liste;
		}

		/// <summary>
		/// Schreibt einen einzelnen Wert in eine INF Datei.
		/// </summary>
		/// <param name="Zahl">Wert ohne Anführungszeichen schreiben</param>
		public void INF_Schreiben_Einzeln_Wert(string SuchPfad, string Key_Name, string Eintrag_Name, string Eintrag_Wert, bool Zahl)
		{
			// The value goes to key Eintrag_Name in section Key_Name; without Zahl it is wrapped
			// in double quotes, so abc is stored as "abc".
			if (Zahl)
				WritePrivateProfileString(ref Key_Name, ref Eintrag_Name, ref Eintrag_Wert, ref SuchPfad);
			else
			{
				string Wert = "\"" + Eintrag_Wert + "\"";
				WritePrivateProfileString(ref Key_Name, ref Eintrag_Name, ref Wert, ref SuchPfad);
			}
		}

		/// <summary>
		/// Schreibt einen neuen Eintrag in eine INF Datei.
		/// </summary>
		/// <param name="UnterKategorie">Text der im Name_ENG, GER, FRA, POL eingetragen werden soll</param>
		/// <param name="_TypeWert">Mehre Kategorien angabe</param>
		/// <returns>Pfad zum Eintrag der INF Datei</returns>
		public object INF_Eintrag_Schreiben(string INF_Datei_Pfad, string INF_Datei, string UnterKategorie, string _TypeWert)
		{
			StreamReader myreader = new StreamReader(INF_Datei_Pfad);
			string Suchergebnis;
			int Size;
			string EintragPfad, Puffer;
			// Example: a first line [Loks_01] loses its brackets and last two characters and
			// leaves the base Loks_.
			string SuchPfad = Strings.Replace(myreader.ReadLine(), "[", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			SuchPfad = Strings.Replace(SuchPfad, "]", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			SuchPfad = Strings.Left(SuchPfad, SuchPfad.Length - 2);
			myreader.Close();
			myreader.Dispose();
			EintragPfad = "";
			Puffer = new string(' ', 1024);
			Size = 0;
			string Schluessel, sIndex, _Index, Wert;
			{
				var forLoopEnd = 3000;
				// Tries Loks_01 up to Loks_3000 and fills the first section without a Name_GER
				// value; if all are taken nothing is written and an empty string is returned.
				for(int i = 1; i <= forLoopEnd; i++)
				{
					sIndex = Strings.Format(i, "00");
					_Index = SuchPfad + sIndex;
					Schluessel = "Name_GER";
					Wert = null;
					Size = GetPrivateProfileString(ref _Index, ref Schluessel, ref Wert, ref Puffer, Puffer.Length, ref INF_Datei_Pfad);
					Suchergebnis = Strings.Left(Puffer, Size);
					// All four Name keys get the same quoted text, and FilterSection stores the
					// section's own name, which INF_ScanPath_Aktualisieren later searches for.
					if(Suchergebnis == "")
					{
						Schluessel = "Name_ENG";
						Wert = "\"" + UnterKategorie + "\"";
						WritePrivateProfileString(ref _Index, ref Schluessel, ref Wert, ref INF_Datei_Pfad);
						Schluessel = "Name_GER";
						Wert = "\"" + UnterKategorie + "\"";
						WritePrivateProfileString(ref _Index, ref Schluessel, ref Wert, ref INF_Datei_Pfad);
						Schluessel = "Name_FRA";
						Wert = "\"" + UnterKategorie + "\"";
						WritePrivateProfileString(ref _Index, ref Schluessel, ref Wert, ref INF_Datei_Pfad);
						Schluessel = "Name_POL";
						Wert = "\"" + UnterKategorie + "\"";
						WritePrivateProfileString(ref _Index, ref Schluessel, ref Wert, ref INF_Datei_Pfad);
						Schluessel = "FilterSection";
						Wert = "\"" + _Index + "\"";
						WritePrivateProfileString(ref _Index, ref Schluessel, ref Wert, ref INF_Datei_Pfad);
						// Types is written unquoted and only when it is not empty.
						if(_TypeWert != "")
						{
							Schluessel = "Types";
							WritePrivateProfileString(ref _Index, ref Schluessel, ref _TypeWert, ref INF_Datei_Pfad);
						}
						EintragPfad = _Index;
						break;
					}
				}
			}
			return EintragPfad;
		}

		/// <summary>
		/// Überprüft ob eine EEP Version aktiv ist
		/// </summary>
		/// <param name="Version">Welches Version überprüft werden soll</param>
		/// <returns>JA/NEIN</returns>
		public bool EEP_Check(int Version)
		{
			// True when any running process name starts with the prefix followed by Version; on a
			// 64-bit OS the name must also contain x64, so names without it are ignored there.
			Process[] Prozessliste = Process.GetProcesses();
			bool EEPVersion = false;
			foreach (Process p in Prozessliste)
			{
				if (!Environment.Is64BitOperatingSystem && p.ProcessName.StartsWith("EEP"))
				{
					if (p.ProcessName.StartsWith("EEP" + Conversions.ToString(Version)))
						EEPVersion = true;
				}
				if (Environment.Is64BitOperatingSystem && p.ProcessName.StartsWith("EEP") && p.ProcessName.Contains("x64"))
				{
					if (p.ProcessName.StartsWith("EEP" + Conversions.ToString(Version)))
						EEPVersion = true;
				}
			}
			return EEPVersion;
		}

		/// <summary>
		/// Schreibt in eine Vorhandenen *.INF Datei den Tempdatenpfad.
		/// </summary>
		/// <param name="Liste">Liste mit den Einträgen die in die *.INF geschrieben wird.</param>
		/// <param name="FilterSection">FilterSection Angabe zb. Objektname_1</param>
		public void INF_ScanPath_Aktualisieren(string INF_Datei_Pfad, List<string> Liste, string FilterSection)
		{
			StreamReader myreader;
			string Suchergebnis;
			int Size, Index1;
			string Puffer = new string(' ', 1024);
			Index1 = 0;
			myreader = new StreamReader(INF_Datei_Pfad);
			string SuchPfad;
			string Schluessel, sIndex, Wert, Abschnitt;
			// Same base derivation as in INF_Eintrag_Schreiben: brackets removed, last two
			// characters cut.
			SuchPfad = Strings.Replace(myreader.ReadLine(), "[", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			SuchPfad = Strings.Replace(SuchPfad, "]", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			myreader.Close();
			myreader.Dispose();
			SuchPfad = Strings.Left(SuchPfad, SuchPfad.Length - 2);
			Suchergebnis = "";
			Abschnitt = "";
			{
				int sindex = 0;
				int forLoopEnd = 99;
				// Searches sections 00 to 99 for a FilterSection value equal to FilterSection;
				// without a match Suchergebnis holds the last value read, so the check below
				// returns without writing.
				for(int i = sindex; i <= forLoopEnd; i++)
				{
					sIndex = Strings.Format(i, "00");
					Abschnitt = SuchPfad + sIndex;
					Schluessel = "FilterSection";
					Wert = null;
					Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Wert, ref Puffer, Puffer.Length, ref INF_Datei_Pfad);
					Suchergebnis = Strings.Left(Puffer, Size);
					if (Suchergebnis == FilterSection)
					{
						break;
					}
				}
			}
			if (Suchergebnis != FilterSection)
				return;
			Index1 = 0;
			{
				int forLoopEnd1 = 99;
				// Writes Liste items as ScanPath1, ScanPath2 and so on, stopping at the first item
				// equal to LEER or after 100 items, so Liste must hold LEER or at least 100 items.
				for(int i = Index1; i <= forLoopEnd1; i++)
				{
					if(Liste[Index1] == "LEER")
					{
						break;
					}
					// Each key is removed before it is written again.
					EintragLoeschen(Suchergebnis, "ScanPath" + Conversions.ToString(Index1 + 1), INF_Datei_Pfad);
					Schluessel = "ScanPath" + Conversions.ToString(Index1 + 1);
					Wert = Liste[Index1];
					// Values go into the section named by the matched FilterSection value;
					// sections made by INF_Eintrag_Schreiben store their own name there, and
					// reading drops the quotes, so it is the same section.
					WritePrivateProfileString(ref Suchergebnis, ref Schluessel, ref Wert, ref INF_Datei_Pfad);
					Liste[Index1] = Wert;
					Index1 = Index1 + 1;
				}
			}
		}

		/// <summary>
		/// Löscht Einträge in einer ini Datei.
		/// </summary>
		/// <param name="sSection">TreeOrder</param>
		/// <param name="sKeyName">File000..01..02..03</param>
		public void EintragLoeschen(string sSection, string sKeyName, string sIniFile)
		{
			// A null value makes WritePrivateProfileString delete the key.
			string Wert = null;
			WritePrivateProfileString(ref sSection, ref sKeyName, ref Wert, ref sIniFile);
		}

		/// <summary>
		/// Löscht Abschnitt in einer ini Datei.
		/// </summary>
		/// <param name="sSection">TreeOrder</param>
		public void AbschnittLoeschen(string sSection, string sIniFile)
		{
			// A null key name makes WritePrivateProfileString delete the whole section with all
			// its keys.
			string Schluessel = null;
			string Wert = null;
			WritePrivateProfileString(ref sSection, ref Schluessel, ref Wert, ref sIniFile);
		}

		/// <summary>
		/// INI Datei für ein einzelnes Modell auslesen.
		/// </summary>
		/// <param name="Pfad">INI Datei</param>
		/// <returns>Inhalt Beschreibung im Objektbaum</returns>
		public string IniModellLesen_Beschreibung(string Pfad)
		{
			int Size;
			string Lesepuffer;
			string Trenner = "-##-";
			string[] Datei = new string[6];
			Lesepuffer = new string(' ', 1024);
			Size = 0;
            // Maps the model path to its INI by upper-casing it and replacing .3DM, so the
            // returned path is upper case; a path without .3DM is read as is, apart from case.
            Pfad = Strings.Replace(Strings.UCase(Pfad), ".3DM", ".INI", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
            string Abschnitt,Schluessel, Vorgabe;
			
            Abschnitt = "FileInfo";
			Schluessel = "Name_GER";
			Vorgabe = null;
			// A missing key yields an empty part, so the layout of the result never changes.
			Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Lesepuffer, Lesepuffer.Length, ref Pfad);
			Datei[0] = Strings.Left(Lesepuffer, Size);
			Abschnitt = "FileInfo";
			Schluessel = "Description_GER";
			Vorgabe = null;
			Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Lesepuffer, Lesepuffer.Length, ref Pfad);
			Datei[1] = Strings.Left(Lesepuffer, Size);
			Abschnitt = "FileInfo";
			Schluessel = "PdfDoc_GER";
			Vorgabe = null;
			Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Lesepuffer, Lesepuffer.Length, ref Pfad);
			Datei[2] = Strings.Left(Lesepuffer, Size);
			Abschnitt = "FileInfo";
			Schluessel = "Creator_Model";
			Vorgabe = null;
			Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Lesepuffer, Lesepuffer.Length, ref Pfad);
			Datei[3] = Strings.Left(Lesepuffer, Size);
			Abschnitt = "FileInfo";
			Schluessel = "Deployment_Start";
			Vorgabe = null;
			Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Lesepuffer, Lesepuffer.Length, ref Pfad);
			Datei[4] = Strings.Left(Lesepuffer, Size);
			Abschnitt = "FileInfo";
			Schluessel = "Deployment_End";
			Vorgabe = null;
			Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Lesepuffer, Lesepuffer.Length, ref Pfad);
			Datei[5] = Strings.Left(Lesepuffer, Size);
			// Six FileInfo values and the INI path joined by -##-, e.g.
			// Name-##-Text-##--##-Creator-##-Start-##-End-##-C:\M\LOK.INI when PdfDoc_GER is
			// missing.
			string[] Puffer = new string[13];
			Puffer[0] = Datei[0];
			Puffer[1] = Trenner;
			Puffer[2] = Datei[1];
			Puffer[3] = Trenner;
			Puffer[4] = Datei[2];
			Puffer[5] = Trenner;
			Puffer[6] = Datei[3];
			Puffer[7] = Trenner;
			Puffer[8] = Datei[4];
			Puffer[9] = Trenner;
			Puffer[10] = Datei[5];
			Puffer[11] = Trenner;
			Puffer[12] = Pfad;
			return string.Concat(Puffer);
		}

		/// <summary>
		/// Schreibt die Beschreibung in die INI Datei eines Modells.
		/// </summary>
		/// <param name="INF_DateiPfad">Modelldatei</param>
		/// <param name="Inhalt">Beschreibung</param>
		public object IniModellSchreiben_Beschreibung(string INF_DateiPfad, string Inhalt)
		{
			// Same .3DM to .INI mapping as in IniModellLesen_Beschreibung; the text is stored
			// quoted under Description_GER, and the result is always Ok whether or not the write
			// succeeded.
			INF_DateiPfad = Strings.Replace(Strings.UCase(INF_DateiPfad), ".3DM", ".INI", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			string Abschnitt = "FileInfo";
			string Schluessel = "Description_GER";
			string Wert = "\"" + Inhalt + "\"";
			WritePrivateProfileString(ref Abschnitt, ref Schluessel, ref Wert, ref INF_DateiPfad);
			return "Ok";
		}

		/// <summary>
		/// Datei im Installationspfad mit eigenen Dateipfad vergleichen und falls älter Int Pfad überschreiben.
		/// </summary>
		/// <param name="DateiUNP">Datei im NoS Installationspfad die älter ist.</param>
		public bool DateiVerschieben(string DateiUNP)
		{
			bool functionReturnValue = false;
			string DateiORG, DateiACTini;
			// Removing .UNP from the upper-cased path gives the matching path outside the .unp
			// folder; example: C:\N.UNP\M\A.3DM becomes C:\N\M\A.3DM.
			string DateiORGini = Strings.Replace(Strings.UCase(DateiUNP), ".UNP", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			DateTime DateiORGDatum;
			DateTime DateiACTDatum;
			// The result only tells whether that counterpart model existed before anything was
			// moved.
			if (System.IO.File.Exists(DateiORGini))
				functionReturnValue = true;
			else
			{
				functionReturnValue = false;
			}
			// Both creation times are read before any file moves; for a missing file
			// File.GetCreationTime returns a fixed earliest time, so a missing counterpart counts
			// as older.
			DateiACTDatum = System.IO.File.GetCreationTime(DateiUNP);
			DateiORGDatum = System.IO.File.GetCreationTime(DateiORGini);
			// The INI paths come from replacing .3DM with .INI in both model paths.
			DateiACTini = Strings.Replace(Strings.UCase(DateiUNP), ".3DM", ".INI", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			DateiORG = Strings.Replace(Strings.UCase(DateiORGini), ".3DM", ".INI", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
			if (functionReturnValue)
			{
				// The INI always moves across: File.Move when the target is absent, otherwise a
				// copy with overwrite followed by a delete, since the two-argument File.Move
				// throws on an existing target.
				if (!System.IO.File.Exists(DateiORG))
					System.IO.File.Move(DateiACTini, DateiORG);
				else
				{
					System.IO.File.Copy(DateiACTini, DateiORG, true);
					System.IO.File.Delete(DateiACTini);
				}
				// The model file follows only when the .unp copy was created later than its
				// counterpart.
				if (DateTime.Compare(DateiORGDatum, DateiACTDatum) < 0)
				{
					if (!System.IO.File.Exists(DateiORGini))
						System.IO.File.Move(DateiUNP, DateiORGini);
					else
					{
						System.IO.File.Copy(DateiUNP, DateiORGini, true);
						System.IO.File.Delete(DateiUNP);
					}
				}
			}
			else
			{
				if (!System.IO.File.Exists(DateiORG))
					System.IO.File.Move(DateiACTini, DateiORG);
				else
				{
					System.IO.File.Copy(DateiACTini, DateiORG, true);
					System.IO.File.Delete(DateiACTini);
				}
				if (DateTime.Compare(DateiORGDatum, DateiACTDatum) < 0)
				{
					if (!System.IO.File.Exists(DateiORGini))
						System.IO.File.Move(DateiUNP, DateiORGini);
					else
					{
						System.IO.File.Copy(DateiUNP, DateiORGini, true);
						System.IO.File.Delete(DateiUNP);
					}
				}
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Liest die Kategorienamen aus einer INF Datei
		/// </summary>
		/// <returns> Alle Namen aus der INF Datei</returns>
		public List<string> INF_Lesen(string Suchpfad, string Sprache)
		{
			string Vorgabe, PufferSuchPfad;
			List<string> _Liste = new List<string>();
			int Size;
			string Puffer = new string(' ', 1024);
			Size = 0;
			string SuchPfadInhalt = "";
			StreamReader myreader;
			int Index;
			string Abschnitt;
			int Index1;
			string Schluessel;
			// Paths ending in CDIn or CDOut put that word first; such a path is still read below
			// if it is an existing file.
			if (Suchpfad.EndsWith("CDIn"))
				_Liste.Add("CDIn");
			if (Suchpfad.EndsWith("CDOut"))
				_Liste.Add("CDOut");
			if (System.IO.File.Exists(Suchpfad))
			{
				Abschnitt = "";
				myreader = new StreamReader(Suchpfad);
				SuchPfadInhalt = Strings.Replace(myreader.ReadLine(), "[", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
				SuchPfadInhalt = Strings.Replace(SuchPfadInhalt, "]", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
				myreader.Close();
				myreader.Dispose();
				// Any Sprache other than DE selects the English key; the main section's name is
				// listed first, as an empty item if the key is missing.
				if (Sprache == "DE")
				{
					Schluessel = "Name_GER";
					Vorgabe = null;
					Size = GetPrivateProfileString(ref SuchPfadInhalt, ref Schluessel, ref Vorgabe, ref Puffer, Puffer.Length, ref Suchpfad);
				}
				else
				{
					Schluessel = "Name_ENG";
					Vorgabe = null;
					Size = GetPrivateProfileString(ref SuchPfadInhalt, ref Schluessel, ref Vorgabe, ref Puffer, Puffer.Length, ref Suchpfad);
				}
				_Liste.Add(Strings.Left(Puffer, Size));
				Index = SuchPfadInhalt.Length;
				// creator_model.inf and creator_original.inf use three-digit counters, so three
				// characters are cut; the file-name test is case-sensitive.
				if (Suchpfad.Contains("creator_model.inf") || Suchpfad.Contains("creator_original.inf"))
					SuchPfadInhalt = Strings.Left(SuchPfadInhalt, Index - 3);
				else
				{
					SuchPfadInhalt = Strings.Left(SuchPfadInhalt, Index - 2);
				}
				Index1 = 1;
				{
					int forLoopEnd = 3000;
					// Example: a first line [Loks_00] with DE lists the Name_GER values of
					// Loks_00, Loks_01, Loks_02 and so on, then appends the base Loks_ after the
					// first section without a name.
					for(int i = Index1; i <= forLoopEnd; i++)
					{
						if (Suchpfad.Contains("creator_model.inf") || Suchpfad.Contains("creator_original.inf"))
							PufferSuchPfad = Strings.Format(i, "000");
						else
						{
							PufferSuchPfad = Strings.Format(i, "00");
						}
						Abschnitt = SuchPfadInhalt + PufferSuchPfad;
						// The creator files use a single Name key regardless of Sprache.
						if (Suchpfad.Contains("creator_model.inf") || Suchpfad.Contains("creator_original.inf"))
						{
							Schluessel = "Name";
							Vorgabe = null;
							Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Puffer, Puffer.Length, ref Suchpfad);
						}
						else
						{
							if (Sprache == "DE")
							{
								Schluessel = "Name_GER";
								Vorgabe = null;
								Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Puffer, Puffer.Length, ref Suchpfad);
							}
							else
							{
								Schluessel = "Name_ENG";
								Vorgabe = null;
								Size = GetPrivateProfileString(ref Abschnitt, ref Schluessel, ref Vorgabe, ref Puffer, Puffer.Length, ref Suchpfad);
							}
						}
						// The base name added on the first miss marks the end of the list; it is
						// left out only if all 3000 sections had names.
						if (Size > 0)
							_Liste.Add(Strings.Left(Puffer, Size));
						else
						{
							_Liste.Add(SuchPfadInhalt);
							break;
						}
					}
				}
			}
			return _Liste;
		}

		/// <summary>
		/// Liest den Icon Eintrag aus der INF Datei
		/// </summary>
		/// <param name="Suchpfad">INF Datei</param>
		/// <param name="UeberschriftEintrag">Name der Überschrift im INF</param>
		/// <returns>Inhalt des Icon Eintrags als String</returns>
		public string INF_Icon_Lesen(string Suchpfad, string UeberschriftEintrag)
		{
			string Schluessel, Vorgabe, NameModell, SuchPfadInhalt;
			NameModell = "";
			SuchPfadInhalt = "";
			if (Suchpfad.EndsWith("CDIn"))
				NameModell = "CDIn";
			if (Suchpfad.EndsWith("CDOut"))
				NameModell = "CDOut";
			// The CDIn or CDOut marker is returned only when no such file exists; otherwise the
			// Icon value of the main section replaces it, empty if the key is missing.
			if (System.IO.File.Exists(Suchpfad))
			{
				StreamReader myreader = new StreamReader(Suchpfad);
				SuchPfadInhalt = Strings.Replace(myreader.ReadLine(), "[", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
				SuchPfadInhalt = Strings.Replace(SuchPfadInhalt, "]", "", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary);
				myreader.Close();
				myreader.Dispose();
				string Puffer = new string(' ', 1024);
				int Size = 0;
				Schluessel = "Icon";
				Vorgabe = null;
				Size = GetPrivateProfileString(ref SuchPfadInhalt, ref Schluessel, ref Vorgabe, ref Puffer, Puffer.Length, ref Suchpfad);
				NameModell = Strings.Left(Puffer, Size);
			}
			return NameModell;
		}
	}
}
