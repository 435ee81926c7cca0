/*
 * Plain holder whose public string fields StartenHomeNos fills from same-named registry values.
 */
namespace MyFunc
{
	/// <summary>
	/// Pfade zum Home-Nostruktor aus der Registry (StartenHomeNos).
	/// </summary>
	public class Daten_HomeNos
	{
		public string AppPath, Directory, Init, Modelle, Parallels, PathBG, PathKONL, PathKONS, PathMOD2, PathMODL, PathMODS, PathMOVS, PathMOVL;
	}
}
