/*
 * Developer mode tests. On the settings page, tapping Fácil and Normal alternately four times
 * brings a tools button to the menu, and repeating the sequence hides it again; Arcade and
 * Infinito alternating also brings the button back. The tools button opens a log of finished
 * levels, and with the developer mode on, the start button shows level figures.
 */
using Xunit;

namespace XFappPrueba.Tests
{
	public class DesarrolloTests
	{
		/// <summary>
		/// The tools button has empty text, so it is matched by reference.
		/// </summary>
		static void TocarHerramientas(Juego juego) => juego.Tocar(b => b == juego.Inicio.boton_Log);

		static void ClaveFacilNormal(Juego juego)
		{
			for (int i = 0; i < 4; i++)
			{
				juego.Tocar("Fácil");
				juego.Tocar("Normal");
			}
		}

		[Fact]
		public void Facil_y_Normal_alternos_dan_el_boton_de_herramientas_y_el_registro_de_fases()
		{
			var juego = new Juego();
			Assert.DoesNotContain("tools.png", juego.Texto);
			juego.Tocar("Configuración");
			ClaveFacilNormal(juego);
			Assert.Contains("imagen arcade_pink_half.png  [f2 c2]", juego.Texto);
			juego.Tocar("OK");
			Assert.Contains("imagen tools.png  [f1 c0]", juego.Texto);

			juego.Tocar("INICIAR PARTIDA");
			string vista = juego.Texto;
			Assert.Matches("imagen rubik0[1-6]\\.png", vista);
			Assert.DoesNotContain("fruta0", vista);
			juego.Avanzar(4.1);
			// Solve one level, then let the clock run until time is up; the dialog is tapped by
			// its full text, line break included.
			PartidaTests.Resolver(juego);
			juego.Avanzar(0.4);
			juego.Avanzar(14);
			juego.Avanzar(0.8);
			juego.Tocar("Tiempo acabado\r\n< OK >");

			TocarHerramientas(juego);
			// Once tapped, the tools button is disabled while the log is on its way.
			Assert.Contains("botón \"\" (desactivado)  [f1 c0]", juego.Texto);
			juego.Avanzar(1.8);
			// At 1.8 the home page is still on top; the log appears only after another 0.3.
			Assert.Contains("== HomePage", juego.Texto);
			juego.Avanzar(0.3);
			vista = juego.Texto;
			Assert.Contains("== LogScrollPage", vista);
			Assert.Contains("texto \"1. Arcade Normal vis:40 res:41 visto:no fallos:0 sinFallo:1 pulsadoVisto:0 rapidez:1 P:110\"", vista);
			// Only the one finished level is listed.
			Assert.DoesNotContain("2. ", vista);

			juego.Tocar("OK");
			Assert.Contains("== HomePage", juego.Texto);
			TocarHerramientas(juego);
			// A single step of 2.1 also brings the log up.
			juego.Avanzar(2.1);
			Assert.Contains("== LogScrollPage", juego.Texto);
			juego.Tocar("OK");

			juego.Tocar("Configuración");
			ClaveFacilNormal(juego);
			juego.Tocar("OK");
			// Entering the same sequence again turns the tools button off.
			Assert.DoesNotContain("tools.png", juego.Texto);
		}

		[Fact]
		public void Arcade_e_Infinito_alternos_dan_la_puntuacion_completa()
		{
			var juego = new Juego();
			juego.Tocar("Configuración");
			for (int i = 0; i < 4; i++)
			{
				juego.Tocar("Arcade");
				juego.Tocar("Infinito");
			}
			Assert.Contains("imagen arcade_red_half.png  [f1 c2]", juego.Texto);
			juego.Tocar("OK");
			Assert.Contains("imagen tools.png  [f1 c0]", juego.Texto);

			juego.Tocar("INICIAR PARTIDA");
			Assert.Contains("botón \"F1 V:30 R:23 P:0\"", juego.Texto);
		}
	}
}
