/*
 * Checks IniFileManager.Achsen_Lesen against the ModelViewer stub. The test fills the stub with
 * known model values, then passes it a model path and a space-separated list of keywords, and
 * compares the returned string array item by item. The second call reuses the same viewer with new
 * LoD values, no track id and true as the last argument. The third call uses a path under
 * Gleisobjekte and expects nothing back.
 */
using MyFunc.Stubs;
using Xunit;

namespace MyFunc.Tests
{
	// Achsen_Lesen through the stand-in of the model viewer control (stubs/ModelViewer.cs).
	public class AchsenLesenTests
	{
		/// <summary>
		/// xUnit builds a new instance of the class for every test, so each test gets its own
		/// manager.
		/// </summary>
		private readonly IniFileManager Manager = new IniFileManager();

		[Fact]
		public void Achsen_Lesen_liest_die_Eigenschaften_des_Modells_aus_dem_Betrachter()
		{
			var Betrachter = new ModelViewer
			{
				LODs = new[] { 4, 1000, 100, 200, 300, 350 },
				UserTextures = new[] { true, false, true },
				IsCabin = true, IsSmoke = false, IsDust = true, IsFire = false,
				Sounds = new[] { true, false, false, true },
				Winds = new[] { false, true },
				Loads = new[] { true, false },
				TrackId = 12,
				Vehicle = new[] { 80f, 2f, 1f, 3f, 4f },
				Engine = new[] { 2f, 630f, 575f, 1f }, Pressure = 14,
				GetMaxSpeed = 90f,
				GearCount = 1, Transmission = new[] { 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f, 15f },
				EEPAxes = { ("Kupplung vorne", 1), ("Stromabnehmer", 7) },
				Axes = { ("_intern", 0f, 0f), ("Tür", 1f, 2f), ("Basis", 0f, 0f), ("Fenster", 0f, 1f) },
			};
			string Modell = @"C:\EEP\Resourcen\Rollmaterial\Schiene\Lok.3dm";
			// Item by item, "Unbekannt" is expected to yield the two IsWind values (False, True),
			// and "Rollmaterial" the vehicle, engine, max speed, gear count and transmission
			// values, in that order. The axes named "_intern" and "Basis" are left out. The others
			// keep their list index as their number, and EEP axes get 0 for both Axc and Axl.
			Assert.Equal(new[] { "3", "100", "200", "300", "350", "50", "True", "False", "True", "True", "False", "True", "False",
				"True", "False", "False", "True", "False", "True", "True", "False", "12",
				"80", "2", "1", "3", "4", "2", "630", "575", "1", "14", "90", "1", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15",
				"1-#-Kupplung vorne-#-0-#-0", "7-#-Stromabnehmer-#-0-#-0", "1-#-Tür-#-1-#-2", "3-#-Fenster-#-0-#-1" },
				Manager.Achsen_Lesen(Betrachter, Modell, "Lod UserTextur Kabine Rauch Staub Feuer Sound Unbekannt Güter GleisID Rollmaterial Achsen", false));
			// Achsen_Lesen hands the model path to the viewer through its filename property.
			Assert.Equal(Modell, Betrachter.filename);

			// The ranges are zeroed after the first equal pair; a LoD 1 of 0 is the reach; no track id: half the model info.
			Betrachter.LODs = new[] { 2, 500, 0, 300, 300, 0 };
			Betrachter.TrackId = 0;
			Betrachter.GetModelInfo = 84;
			// With true as the last argument, every axis item carries only its number and its
			// name.
			Assert.Equal(new[] { "1", "500", "300", "0", "0", "0", "42", "1-#-Kupplung vorne", "7-#-Stromabnehmer", "1-#-Tür", "3-#-Fenster" },
				Manager.Achsen_Lesen(Betrachter, Modell, "Lod GleisID Achsen", true));

			// The viewer still holds all its values, so the empty result comes from the
			// Gleisobjekte path alone.
			Assert.Empty(Manager.Achsen_Lesen(Betrachter, @"C:\EEP\Resourcen\Gleisobjekte\System\Prellbock.3dm", "Lod Achsen", false));
		}
	}
}
