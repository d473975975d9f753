/*
 * Start-up tests. A new Juego shows the menu with a score and record of 0 and its three buttons,
 * and on a 320 by 480 phone the playing grid's column 1 gets the whole width.
 */
using Xamarin.Forms;
using Xunit;

namespace XFappPrueba.Tests
{
	public class ArranqueTests
	{
		[Fact]
		public void El_juego_arranca_en_el_menu()
		{
			string pantalla = new Juego().Texto;

			Assert.Contains("texto \"Puntuación / 0\"", pantalla);
			Assert.Contains("texto \"Récord / 0\"", pantalla);
			Assert.Contains("botón \"Récords\"", pantalla);
			Assert.Contains("botón \"Nueva partida\"", pantalla);
			Assert.Contains("botón \"Configuración\"", pantalla);
		}

		[Fact]
		public void En_un_telefono_de_320_x_480_la_rejilla_de_juego_cabe_en_el_ancho()
		{
			var juego = new Juego(ancho: 320, alto: 480);
			juego.Tocar("INICIAR PARTIDA");
			// The grid is reached as the parent of the parent of image 0.
			Assert.Equal(320, ((Grid)juego.Inicio.imagenes.getImagen(0).Parent.Parent).ColumnDefinitions[1].Width.Value);
		}
	}
}
