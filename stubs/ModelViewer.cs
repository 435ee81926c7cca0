// Stand-in for the 3D model viewer control of EEP / Home-Nostruktor (a COM renderer control on Windows),
// which the caller hands to IniFileManager.Achsen_Lesen. It renders nothing and reads no files: it reports
// the values that its user gives it for one model, through the members that Achsen_Lesen calls.
// Compiled into the tests only.
using System.Collections.Generic;

namespace MyFunc.Stubs
{
	public class ModelViewer
	{
		// The model's values, as its user gives them.
		public int[] LODs = new int[6];
		public bool[] UserTextures = new bool[3], Sounds = new bool[4], Winds = new bool[2], Loads = new bool[2];
		public int TrackId, Pressure, GearCount;
		public float[] Vehicle = new float[5], Engine = new float[4], Transmission = new float[11];
		public List<(string Name, int Nummer)> EEPAxes = new List<(string Name, int Nummer)>();
		public List<(string Name, float Axc, float Axl)> Axes = new List<(string Name, float Axc, float Axl)>();

		public string filename { get; set; }
		public bool IsCabin { get; set; }
		public bool IsSmoke { get; set; }
		public bool IsDust { get; set; }
		public bool IsFire { get; set; }
		public int GetModelInfo { get; set; }
		public float GetMaxSpeed { get; set; }

		public void EnableAutoRotate(int Rotate)
		{
		}

		public bool GetLODInfo(out int Anzahl, out int Reichweite, out int LoD1, out int LoD2, out int LoD3, out int LoD4)
		{
			Anzahl = LODs[0]; Reichweite = LODs[1]; LoD1 = LODs[2]; LoD2 = LODs[3]; LoD3 = LODs[4]; LoD4 = LODs[5];
			return true;
		}

		public bool GetUserTextureInfo(out bool Textur1, out bool Textur2, out bool Textur3)
		{
			Textur1 = UserTextures[0]; Textur2 = UserTextures[1]; Textur3 = UserTextures[2];
			return true;
		}

		public bool IsSound(out bool Sound1, out bool Sound2, out bool Sound3, out bool Sound4)
		{
			Sound1 = Sounds[0]; Sound2 = Sounds[1]; Sound3 = Sounds[2]; Sound4 = Sounds[3];
			return true;
		}

		public bool IsWind(out bool Wind, out bool FreeSound)
		{
			Wind = Winds[0]; FreeSound = Winds[1];
			return true;
		}

		public bool IsVehicleLoad(out bool LoadV, out bool LoadF)
		{
			LoadV = Loads[0]; LoadF = Loads[1];
			return true;
		}

		public bool GetTrackId(out int Id)
		{
			Id = TrackId;
			return true;
		}

		public bool GetVehicleInfo(out float Masse, out float Schnittst, out float Cw, out float State, out float Achsen)
		{
			Masse = Vehicle[0]; Schnittst = Vehicle[1]; Cw = Vehicle[2]; State = Vehicle[3]; Achsen = Vehicle[4];
			return true;
		}

		public bool GetVehicleEngineInfo(out float Zyl, out float Hub, out float Bore, out float Dicht, out int Druck)
		{
			Zyl = Engine[0]; Hub = Engine[1]; Bore = Engine[2]; Dicht = Engine[3]; Druck = Pressure;
			return true;
		}

		public bool GetVehicleTransmissionInfo(out int Gaenge, out float T1, out float T2, out float T3, out float T4, out float T5, out float T6, out float T7, out float T8, out float T9, out float TO, out float Ratio)
		{
			float[] T = Transmission;
			Gaenge = GearCount;
			T1 = T[0]; T2 = T[1]; T3 = T[2]; T4 = T[3]; T5 = T[4]; T6 = T[5]; T7 = T[6]; T8 = T[7]; T9 = T[8]; TO = T[9]; Ratio = T[10];
			return true;
		}

		public bool GetEEPAxisInfo(int Index, ref string Name, out int Nummer)
		{
			Nummer = Index < EEPAxes.Count ? EEPAxes[Index].Nummer : 0;
			Name = InPuffer(Index < EEPAxes.Count ? EEPAxes[Index].Name : "", Name);
			return Index < EEPAxes.Count;
		}

		public bool GetAxisInfo(int Index, ref string Name, out float Axc, out float Axl)
		{
			Axc = Index < Axes.Count ? Axes[Index].Axc : 0;
			Axl = Index < Axes.Count ? Axes[Index].Axl : 0;
			Name = InPuffer(Index < Axes.Count ? Axes[Index].Name : "", Name);
			return Index < Axes.Count;
		}

		// As the control does: the name at the start of the caller's buffer, then a NUL; the buffer keeps its length.
		private static string InPuffer(string Name, string Puffer)
		{
			if (Name.Length >= Puffer.Length)
				Name = Name.Substring(0, Puffer.Length - 1);
			return Name + "\0" + Puffer.Substring(Name.Length + 1);
		}
	}
}
