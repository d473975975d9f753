/*
 * Tests that settings change both the menu and the next game, and that turning the phone re-lays
 * out the home page. Each test drives a Juego by tapping buttons by text or by predicate, then
 * reads the screen text. There, "imagen X  [fR cC]" is a view with its grid row and column, and
 * the indent shows nesting.
 */
using Xamarin.Forms;
using Xunit;

namespace XFappPrueba.Tests
{
	public class ConfiguracionTests
	{
		[Fact]
		public void Cartas_Dificil_y_Flores_cambian_el_marcador_y_la_siguiente_partida()
		{
			// The saved Cartas record should show on the menu once Cartas and Difícil are chosen.
			var juego = new Juego(guardado: new Records { Record_CAR_C = 777 });
			juego.Tocar("Configuración");
			string vista = juego.Texto;
			Assert.Contains("== SettingsPage", vista);
			Assert.Contains("imagen fruta01.jpg  [f0 c4]", vista);
			Assert.DoesNotContain("bebe98.jpg", vista);
			Assert.DoesNotContain("now98.jpg", vista);
			Assert.DoesNotContain("tres98.jpg", vista);

			juego.Tocar("Cartas");
			juego.Tocar("Difícil");
			// The button has no text, so it is found by its column, 3.
			juego.Tocar(b => b.Text == "" && Grid.GetColumn(b) == 3);
			vista = juego.Texto;
			Assert.Contains("imagen arcade_green_half.png  [f1 c2]", vista);
			Assert.Contains("imagen arcade_blue_half.png  [f1 c0]", vista);
			Assert.Contains("imagen arcade_green_half.png  [f2 c2]", vista);
			Assert.Contains("imagen arcade_blue_half.png  [f2 c1]", vista);
			Assert.Contains("imagen circleSelect.png  [f0 c3]", vista);

			juego.Tocar("OK");
			vista = juego.Texto;
			Assert.Contains("== HomePage", vista);
			Assert.Contains("imagen m_cartas_128.png", vista);
			Assert.Contains("imagen n_dificil_128.png", vista);
			Assert.Contains("texto \"Récord / 777\"", vista);

			juego.Tocar("INICIAR PARTIDA");
			juego.TocarCelda(0);
			vista = juego.Texto;
			// After the first cell is tapped, 11 cells show the flower back and one shows a face
			// in row 1, column 0.
			Assert.Equal(11, PartidaTests.Cuenta(vista, "imagen florBoton.png"));
			Assert.Matches("imagen flor0[1-6]\\.png  \\[f1 c0\\]", vista);
		}

		[Fact]
		public void El_telefono_girado_da_la_rejilla_apaisada_y_se_juega_en_ella()
		{
			var juego = new Juego();
			// Turning swaps the sides, so the header reads 640 x 360.
			juego.Pantalla.Girar();
			string vista = juego.Texto;
			Assert.Contains("== HomePage 640 x 360", vista);
			var marco = (Grid)juego.Inicio.Content;
			Assert.Equal(3, marco.RowDefinitions.Count);
			Assert.Equal(113, marco.ColumnDefinitions[0].Width.Value);
			// The newlines and the two-space steps check nesting depth, not just presence.
			Assert.Contains("\n  grid  [f0 c0-2]\n    grid  [f0 c0]\n", vista);
			Assert.Contains("\n    grid  [f0 c1]\n", vista);
			Assert.Contains("\n  grid  [f1 c1]\n", vista);
			// The banner is absent when the phone is on its side and comes back once the phone is
			// turned upright again.
			Assert.DoesNotContain("AdBanner", vista);

			juego.Tocar("Nueva partida");
			juego.Avanzar(4.1);
			vista = juego.Texto;
			Assert.Equal(8, PartidaTests.Cuenta(vista, "imagen florBoton.png"));
			Assert.Contains("\n  grid  [f1 c1]\n", vista);

			// Turning during play must keep the same 8 cells while the frame gains rows.
			juego.Pantalla.Girar();
			vista = juego.Texto;
			Assert.Equal(6, marco.RowDefinitions.Count);
			Assert.Contains("\n  grid  [f3 c1]\n", vista);
			Assert.Contains("AdBanner", vista);
			Assert.Equal(8, PartidaTests.Cuenta(vista, "imagen florBoton.png"));
		}
	}
}
