/*
 * Queries an object passed as dynamic for properties of one model file and returns them as
 * strings, one list item per value. Setting filename and calling EnableAutoRotate(0) always come
 * first, followed by a one-second pause, before any query below. Was holds keywords found by
 * case-sensitive substring tests, so one call can ask for several groups. Each matching block
 * appends its values in the fixed order of the blocks in this method, not in the order of Was, so
 * the caller must know which groups ran to split the list. Axle entries are packed into single
 * strings joined by -#-.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace MyFunc
{
    public partial class IniFileManager
    {
        public List<string> Achsen_Lesen(dynamic Woher, string Dateiname, string Was, bool Pruefen)
        {
            string gleis;
            List<string> result;
            string ss = "";

            result = new List<string>();

            Woher.filename = Dateiname;
            Woher.EnableAutoRotate(0);

            // Blocks the calling thread for one second on every call, even when the folder test
            // below then returns an empty list.
            System.Threading.Thread.Sleep(1000);
            // Upper-cased so the folder test ignores case; files under a GLEISOBJEKTE\SYSTEM
            // folder give an empty list and no query is made.
            gleis = Strings.UCase(Dateiname);
            if (gleis.Contains(@"\GLEISOBJEKTE\SYSTEM"))
                return result;

            //LoD
            if (Was.Contains(@"Lod"))
            {
                int anzLoDs;
                int reichweite;
                int anzahl;
                int lod1;
                int lod2;
                int lod3;
                int lod4;
                int ueberlappErrechnet;
                int loD1, loD2, loD3, loD4;

                loD1 = 0;
                loD2 = 0;
                loD3 = 0;
                loD4 = 0;
                anzLoDs = 0;
                reichweite = 0;
                anzahl = 0;
                ueberlappErrechnet = 0;

                // This block appends six values: how many of the three steps below passed, the
                // four distances as adjusted, and the computed overlap.
                Woher.GetLODInfo(out anzLoDs, out reichweite, out loD1, out loD2, out loD3, out loD4);
                lod1 = loD1;
                lod2 = loD2;
                lod3 = loD3;
                lod4 = loD4;
                // A zero first distance falls back to the range, so the first step compares the
                // range with the second distance.
                if (loD1 == 0)
                    lod1 = reichweite;

                // Each step keeps a distance only if it differs from the one before; a failed step
                // zeroes it and every later one, so the later steps then compare zeros and fail as
                // well. Example: range 1000 with distances 200, 300, 300, 300 gives count 1 and
                // distances 200, 300, 0, 0.
                if (lod1 != lod2 & lod2 != 0)
                {
                    anzahl = anzahl + 1;
                }
                else
                {
                    lod2 = 0;
                    lod3 = 0;
                    lod4 = 0;
                }
                if (lod2 != lod3)
                {
                    anzahl = anzahl + 1;
                }
                else
                {
                    lod3 = 0;
                    lod4 = 0;
                }
                if (lod3 != lod4)
                {
                    anzahl = anzahl + 1;
                    // The overlap is only computed when all three steps pass and stays 0
                    // otherwise. Example: range 1000 with 100, 200, 300, 350 gives count 3 and
                    // overlap 1000 - 950 = 50.
                    ueberlappErrechnet = reichweite - lod1 - lod2 - lod3 - lod4;
                }
                else
                {
                    lod4 = 0;
                }

                ss = Conversions.ToString(anzahl) + "-#-" + Conversions.ToString(lod1) + "-#-" + Conversions.ToString(lod2) + "-#-" + Conversions.ToString(lod3) + "-#-" + Conversions.ToString(lod4) + "-#-" + Conversions.ToString(ueberlappErrechnet);
                result.Add(Conversions.ToString(anzahl));
                result.Add(Conversions.ToString(lod1));
                result.Add(Conversions.ToString(lod2));
                result.Add(Conversions.ToString(lod3));
                result.Add(Conversions.ToString(lod4));
                result.Add(Conversions.ToString(ueberlappErrechnet));

            }

            //UserTextur
            if (Was.Contains(@"UserTextur"))
            {
                bool userTextur1;
                bool userTextur2;
                bool userTextur3;

                userTextur1 = false;
                userTextur2 = false;
                userTextur3 = false;

                // Three flags are appended in the order of the out parameters, as the strings True
                // or False.
                Woher.GetUserTextureInfo(out userTextur1, out userTextur2, out userTextur3);

                ss = Conversions.ToString(userTextur1) + "-#-" + Conversions.ToString(userTextur2) + "-#-" + Conversions.ToString(userTextur3);

                result.Add(Conversions.ToString(userTextur1));
                result.Add(Conversions.ToString(userTextur2));
                result.Add(Conversions.ToString(userTextur3));
            }

            if (Was.Contains("Kabine"))
            {
                // Kabine, Rauch, Staub and Feuer each append one flag read from a property and
                // converted with VB conversion rules.
                bool isCabin = Conversions.ToBoolean(Woher.IsCabin);

                result.Add(Conversions.ToString(isCabin));
            }

            if (Was.Contains("Rauch"))
            {
                bool issmoke = Conversions.ToBoolean(Woher.IsSmoke);

                ss = Conversions.ToString(issmoke);

                result.Add(Conversions.ToString(issmoke));
            }

            if (Was.Contains("Staub"))
            {
                bool isdust = Conversions.ToBoolean(Woher.IsDust);

                ss = Conversions.ToString(isdust);

                result.Add(Conversions.ToString(isdust));
            }

            if (Was.Contains("Feuer"))
            {
                bool isfire = Conversions.ToBoolean(Woher.IsFire);
                ss = Conversions.ToString(isfire);

                result.Add(Conversions.ToString(isfire));
            }

            if (Was.Contains("Sound"))
            {
                bool issound1;
                bool issound2;
                bool issound3;
                bool issound4;

                issound1 = false;
                issound2 = false;
                issound3 = false;
                issound4 = false;

                // Four flags are appended in the order of the out parameters.
                Woher.IsSound(out issound1, out issound2, out issound3, out issound4);
                ss = Conversions.ToString(issound1) + "-#-" + Conversions.ToString(issound2) + "-#-" + Conversions.ToString(issound3) + "-#-" + Conversions.ToString(issound4);

                result.Add(Conversions.ToString(issound1));
                result.Add(Conversions.ToString(issound2));
                result.Add(Conversions.ToString(issound3));
                result.Add(Conversions.ToString(issound4));
            }

            if (Was.Contains("Unbekannt"))
            {
                bool IsWind;
                bool IsFreeSound;

                IsWind = false;
                IsFreeSound = false;

                // Unbekannt appends two flags from the single IsWind call.
                Woher.IsWind(out IsWind, out IsFreeSound);

                result.Add(Conversions.ToString(IsWind));
                result.Add(Conversions.ToString(IsFreeSound));
            }

            // The umlaut must match exactly, because string.Contains compares ordinally.
            if (Was.Contains("Güter"))
            {
                bool isloadv;
                bool isloadf;

                isloadv = false;
                isloadf = false;

                Woher.IsVehicleLoad(out isloadv, out isloadf);

                result.Add(Conversions.ToString(isloadv));
                result.Add(Conversions.ToString(isloadf));
            }

            if (Was.Contains("GleisID"))
            {
                int TrackID;

                TrackID = 0;

                Woher.GetTrackId(out TrackID);

                // A zero track id falls back to GetModelInfo halved; VB division gives a
                // fractional result, which ToInteger rounds half to even, so 7 gives 4 and 5 gives
                // 2.
                if (TrackID == 0)
                {
                    int trackid = Conversions.ToInteger(Operators.DivideObject(Woher.GetModelInfo, 2));
                    result.Add(Conversions.ToString(trackid));
                }
                else
                {
                    result.Add(Conversions.ToString(TrackID));
                }
            }

            if (Was.Contains("Rollmaterial"))
            {
                float Cw;
                float State;
                float Achsen;
                float Schnittst;
                float Masse;

                Cw = 0;
                State = 0;
                Achsen = 0;
                Schnittst = 0;
                Masse = 0;

                // Rollmaterial appends 23 items: the five vehicle values, the five engine values,
                // the maximum speed, the gear count, the ten transmission values and the gear
                // ratio, each group in its out-parameter order.
                Woher.GetVehicleInfo(out Masse, out Schnittst, out Cw, out State, out Achsen);

                float zyl;
                float hub;
                float bore;
                float dicht;
                int pressure;

                zyl = 0;
                hub = 0;
                bore = 0;
                dicht = 0;
                pressure = 0;

                Woher.GetVehicleEngineInfo(out zyl, out hub, out bore, out dicht, out pressure);

                float MaxSpeed = Conversions.ToSingle(Woher.GetMaxSpeed);

                int GearCount;
                float T1;
                float T2;
                float T3;
                float T4;
                float T5;
                float T6;
                float T7;
                float T8;
                float T9;
                float TO;
                float GearRatio;

                GearCount = 0;
                T1 = 0;
                T2 = 0;
                T3 = 0;
                T4 = 0;
                T5 = 0;
                T6 = 0;
                T7 = 0;
                T8 = 0;
                T9 = 0;
                TO = 0;
                GearRatio = 0;

                Woher.GetVehicleTransmissionInfo(out GearCount, out T1, out T2, out T3, out T4, out T5, out T6, out T7, out T8, out T9, out TO, out GearRatio);

                result.Add(Conversions.ToString(Masse));
                result.Add(Conversions.ToString(Schnittst));
                result.Add(Conversions.ToString(Cw));
                result.Add(Conversions.ToString(State));
                result.Add(Conversions.ToString(Achsen));
                result.Add(Conversions.ToString(zyl));
                result.Add(Conversions.ToString(hub));
                result.Add(Conversions.ToString(bore));
                result.Add(Conversions.ToString(dicht));
                result.Add(Conversions.ToString(pressure));
                result.Add(Conversions.ToString(MaxSpeed));
                result.Add(Conversions.ToString(GearCount));
                result.Add(Conversions.ToString(T1));
                result.Add(Conversions.ToString(T2));
                result.Add(Conversions.ToString(T3));
                result.Add(Conversions.ToString(T4));
                result.Add(Conversions.ToString(T5));
                result.Add(Conversions.ToString(T6));
                result.Add(Conversions.ToString(T7));
                result.Add(Conversions.ToString(T8));
                result.Add(Conversions.ToString(T9));
                result.Add(Conversions.ToString(TO));
                result.Add(Conversions.ToString(GearRatio));

            }

            if (Was.Contains("Achsen"))
            {
                int AEFehler;
                int c;
                string r;
                int n;
                float Axl;
                float Axc;

                AEFehler = 0;
                Axl = 0;
                Axc = 0;
                c = 0;
                // First pass over the axes: indices 0 to 50 are queried until the returned name
                // begins with NUL, giving at most 51 items.
                do
                {
                    // The name is returned through a ref buffer prefilled with 116 '#' characters,
                    // so the padding left after the name can be told apart from it.
                    r = new string('#', 116);
                    n = 0;
                    Woher.GetEEPAxisInfo(c, ref r, out n);

                    // A NUL in the first position means no axis at this index and ends the pass.
                    if (!r.StartsWith(Constants.vbNullChar, StringComparison.Ordinal))
                    {
                        // The NUL followed by '#' ends the name; removing that pair and then all
                        // remaining '#' characters leaves just the name, so Rad1, NUL, ### becomes
                        // Rad1.
                        r = r.Replace(Constants.vbNullChar + "#", "");
                        r = r.Replace("#", "");

                        // With Pruefen only the number and the name are listed; otherwise Axc and
                        // Axl follow, which this pass never sets and so stay 0.
                        if (!Pruefen)
                        {
                            result.Add(Conversions.ToString(n) + "-#-" + r + "-#-" + Conversions.ToString(Axc) + "-#-" + Conversions.ToString(Axl));
                        }
                        else
                        {
                            result.Add(Conversions.ToString(n) + "-#-" + r);
                        }

                        AEFehler = 0;
                    }
                    else
                    {
                        break;
                    }

                    c += 1;
                } while (c <= 50);

                if (AEFehler == 0)
                {
                    int ach;

                    ach = 0;
                    // Any exception thrown by the dynamic call ends the second pass quietly and
                    // keeps the items added so far.
                    try
                    {
                        do
                        {
                            // Same padding scheme as above, with a 58-character buffer.
                            ss = new string('#', 58);
                            n = ach;
                            Axc = 0;
                            Axl = 0;

                            // Here the number written into the entry is the loop index, not a
                            // value returned by the call.
                            Woher.GetAxisInfo(ach, ref ss, out Axc, out Axl);

                            if (!ss.StartsWith(Constants.vbNullChar, StringComparison.Ordinal))
                            {
                                ss = ss.Replace(Constants.vbNullChar + "#", "");
                                ss = ss.Replace("#", "");

                                // Names starting with _ or Basis are skipped, but the index still
                                // advances, so the numbers of listed axes can have gaps.
                                if (!ss.StartsWith("_") & !ss.StartsWith("Basis"))
                                    if (!Pruefen)
                                    {
                                        result.Add(Conversions.ToString(n) + "-#-" + ss + "-#-" + Conversions.ToString(Axc) + "-#-" + Conversions.ToString(Axl));
                                    }
                                    else
                                    {
                                        result.Add(Conversions.ToString(n) + "-#-" + ss);
                                    }
                            }
                            else
                            {
                                break;
                            }

                            ach += 1;
                        } while (!(ach > 50));
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // An empty Was, or one matching no keyword, returns an empty list after the load and
            // the pause.
            return result;
        }
    }
}
