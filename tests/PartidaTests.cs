using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace XFappPrueba.Tests
{
	public class PartidaTests
	{
		/// <summary>
		/// The playable cells of the board on view, in pairs of the same picture.
		/// </summary>
		static List<(int, int)> Parejas(Juego juego)
		{
			Imagenes imagenes = juego.Inicio.imagenes;
			// Takes the first free cell, pairs it with the next cell that iguales reports as the
			// same picture, and removes both. First throws if a playable cell has no partner, so
			// every playable cell must belong to exactly one pair.
			var libres = Enumerable.Range(0, 12).Where(imagenes.esJugable).ToList();
			var parejas = new List<(int, int)>();
			while (libres.Count > 0)
			{
				int a = libres[0];
				int b = libres.Skip(1).First(c => imagenes.iguales(a, c));
				parejas.Add((a, b));
				libres.Remove(a);
				libres.Remove(b);
			}
			return parejas;
		}

		/// <summary>
		/// Counts by splitting: "a b a" split on "a" gives three pieces, so the count is two.
		/// Overlapping occurrences count only once.
		/// </summary>
		internal static int Cuenta(string texto, string parte) => texto.Split(parte).Length - 1;

		static void Fallar(Juego juego)
		{
			// Taps the first cell of two different pairs, which the tests below treat as one miss.
			var parejas = Parejas(juego);
			juego.TocarCelda(parejas[0].Item1);
			juego.TocarCelda(parejas[1].Item1);
		}

		internal static void Resolver(Juego juego)
		{
			// Draws the screen first, so Botones lists only the cells that are still covered.
			// Pairs that are already found are skipped, because their cells have no covering
			// button left to tap.
			juego.Pantalla.Mostrar();
			var tapadas = juego.Pantalla.Botones.Select(b => b.ClassId).ToList();
			foreach (var (a, b) in Parejas(juego).Where(p => tapadas.Contains(p.Item1.ToString())))
			{
				juego.TocarCelda(a);
				juego.TocarCelda(b);
			}
		}

		[Fact]
		public void Arcade_se_juega_hasta_el_final_y_vuelve_al_menu()
		{
			var juego = new Juego();
			juego.Tocar("Nueva partida");
			string vista = juego.Texto;
			Assert.Equal(12, Cuenta(vista, "imagen fruta"));
			Assert.DoesNotContain("florBoton.png", vista);

			// At the start all 12 cells show their fruit. After 4.1 s, eight cells are covered,
			// four show the unplayable fruta99.png and three lives are on view.
			juego.Avanzar(4.1);
			vista = juego.Texto;
			Assert.Equal(8, Cuenta(vista, "imagen florBoton.png"));
			Assert.Equal(4, Cuenta(vista, "imagen fruta99.png"));
			Assert.Equal(3, Cuenta(vista, "imagen vida2.png"));

			// A matched pair stays uncovered, so the covers go from 8 to 6. A mismatch shows both
			// cells for one second, then covers them again and costs a life.
			var parejas = Parejas(juego);
			juego.TocarCelda(parejas[0].Item1);
			juego.TocarCelda(parejas[0].Item2);
			Assert.Equal(6, Cuenta(juego.Texto, "imagen florBoton.png"));

			juego.TocarCelda(parejas[1].Item1);
			juego.TocarCelda(parejas[2].Item1);
			Assert.Equal(4, Cuenta(juego.Texto, "imagen florBoton.png"));
			juego.Avanzar(1);
			vista = juego.Texto;
			Assert.Equal(6, Cuenta(vista, "imagen florBoton.png"));
			Assert.Equal(2, Cuenta(vista, "imagen vida2.png"));

			// Clearing the rest removes the last covers at 0.4 s, and at that moment the score
			// reads 600.
			Resolver(juego);
			juego.Avanzar(0.39);
			Assert.DoesNotContain("florBoton.png", juego.Texto);
			juego.Avanzar(0.01);
			Assert.Contains("botón \"600\"", juego.Texto);

			// After 3.6 s the next phase is playable. The fourth miss ends the game with the score
			// still at 600.
			juego.Avanzar(3.6);
			for (int i = 0; i < 3; i++)
			{
				Fallar(juego);
				juego.Avanzar(1);
			}
			Fallar(juego);
			vista = juego.Texto;
			Assert.Contains("Demasiados fallos / < OK >", vista);
			Assert.Contains("botón \"600\"", vista);

			// The button text joins the title and OK with a line break. A tap before 0.8 s leaves
			// the popup up; after that, the same tap returns to the menu, where the score and the
			// record both read 600.
			juego.Tocar("Demasiados fallos\r\n< OK >");
			Assert.Contains("Demasiados fallos", juego.Texto);
			juego.Avanzar(0.8);
			juego.Tocar("Demasiados fallos\r\n< OK >");
			vista = juego.Texto;
			Assert.Contains("texto \"Puntuación / 600\"", vista);
			Assert.Contains("texto \"Récord / 600\"", vista);
		}
	
		[Fact]
		public void Arcade_acaba_por_tiempo_con_las_barras_del_segundero()
		{
			var juego = new Juego();
			juego.Tocar("INICIAR PARTIDA");
			// The seconds bars appear between 4.1 and 5.0 s, first in green in row 0. tiempo2.png
			// shows at 9.0 s, the red bar and tiempo.png show at 12.0 s, and the time-up popup
			// comes at 14.0 s with 500 points.
			juego.Avanzar(4.1);
			Assert.DoesNotContain("barra", juego.Texto);
			juego.Avanzar(0.9);
			string vista = juego.Texto;
			Assert.Contains("barra #FF008000  [f0 c0-4]", vista);
			Assert.DoesNotContain("barra #FFFF0000", vista);
			juego.Avanzar(3.9);
			Assert.DoesNotContain("tiempo2.png", juego.Texto);
			juego.Avanzar(0.1);
			vista = juego.Texto;
			Assert.Contains("imagen tiempo2.png", vista);
			Assert.DoesNotContain("tiempo.png", vista);
			juego.Avanzar(3);
			vista = juego.Texto;
			Assert.Contains("barra #FFFF0000  [f1 c0-5]", vista);
			Assert.Contains("imagen tiempo.png", vista);
			juego.Avanzar(1.9);
			Assert.DoesNotContain("Tiempo acabado", juego.Texto);
			juego.Avanzar(0.1);
			vista = juego.Texto;
			Assert.Contains("Tiempo acabado / < OK >", vista);
			Assert.Contains("botón \"500\"", vista);
			juego.Avanzar(0.8);
			juego.Tocar("Tiempo acabado\r\n< OK >");
			Assert.Contains("botón \"Nueva partida\"", juego.Texto);
			// Back at the menu, no timer image is left.
			Assert.DoesNotContain("tiempo", juego.Texto);
		}

		[Fact]
		public void El_boton_bajo_la_rejilla_tapa_las_cartas_y_cuenta_como_visto()
		{
			var juego = new Juego();
			// In Infinito, the button under the grid covers all 12 cards at once, and 0.4 s later
			// the visto badge shows.
			juego.Configurar("Infinito");
			juego.Tocar("INICIAR PARTIDA");
			juego.Avanzar(1);
			juego.TocarVisto();
			Assert.Equal(12, Cuenta(juego.Texto, "imagen florBoton.png"));
			juego.Avanzar(0.4);
			Assert.Contains("imagen p_visto_64.png", juego.Texto);
		}
	
		[Fact]
		public void Infinito_adapta_los_tiempos_y_lleva_las_rachas_de_fase_en_fase()
		{
			var juego = new Juego();
			juego.Configurar("Infinito");
			juego.Tocar("INICIAR PARTIDA");
			// Cards stay on view for 3 s and six lives show. A fast clear earns the perfect and
			// fast badges but no visto badge, and the score reads 110 by 1.99 s later.
			juego.Avanzar(2.9);
			Assert.DoesNotContain("florBoton.png", juego.Texto);
			juego.Avanzar(0.1);
			Assert.Equal(6, Cuenta(juego.Texto, "imagen vida2.png"));
			Resolver(juego);
			juego.Avanzar(0.4);
			string vista = juego.Texto;
			Assert.Contains("imagen p_perfect512.png", vista);
			Assert.Contains("imagen p_perfect_64.png", vista);
			Assert.Contains("imagen p_fast_64.png", vista);
			Assert.DoesNotContain("p_visto", vista);
			juego.Avanzar(1.59);
			Assert.Contains("botón \"110\"", juego.Texto);

			// The second phase covers its cards 3.21 s after that. Clearing it again brings the
			// score to 350.
			juego.Avanzar(3.2);
			Assert.DoesNotContain("florBoton.png", juego.Texto);
			juego.Avanzar(0.01);
			Assert.Equal(12, Cuenta(juego.Texto, "imagen florBoton.png"));
			juego.Avanzar(2);
			Resolver(juego);
			juego.Avanzar(0.4);
			vista = juego.Texto;
			Assert.Contains("imagen p_perfect512.png", vista);
			Assert.Contains("imagen p_fast_64.png", vista);
			Assert.DoesNotContain("p_visto", vista);
			juego.Avanzar(1.59);
			Assert.Contains("botón \"350\"", juego.Texto);

			// In the third phase the under-grid button is tapped, so the visto badge shows and the
			// score reaches 930.
			juego.Avanzar(1);
			juego.TocarVisto();
			juego.Avanzar(2);
			Resolver(juego);
			juego.Avanzar(0.4);
			Assert.Contains("imagen p_visto512.png", juego.Texto);
			juego.Avanzar(1.59);
			Assert.Contains("botón \"930\"", juego.Texto);
		}
	
		[Fact]
		public void Cartas_tapa_las_cartas_en_seguida_y_da_treinta_segundos()
		{
			var juego = new Juego();
			// Cartas covers all 12 cards at once, and the time-up popup comes at exactly 30 s.
			juego.Configurar("Cartas");
			juego.Tocar("INICIAR PARTIDA");
			Assert.Equal(12, Cuenta(juego.Texto, "imagen florBoton.png"));
			juego.Avanzar(29.9);
			Assert.DoesNotContain("Tiempo acabado", juego.Texto);
			juego.Avanzar(0.1);
			Assert.Contains("Tiempo acabado", juego.Texto);
		}

		/// <summary>
		/// Lists the file names of the 12 cell images, so that two shuffles can be compared.
		/// </summary>
		static string Tablero(Juego juego) =>
			string.Join(" ", Enumerable.Range(0, 12).Select(i => ((Xamarin.Forms.FileImageSource)juego.Inicio.imagenes.getImagen(i).Source).File));

		[Fact]
		public void Otra_partida_pide_un_anuncio_casi_siempre_y_empieza_limpia()
		{
			var juego = new Juego();
			string tablero = "";
			// Sixty rounds, each with one miss followed by running out the clock. The interstitial
			// placeholder printed to Salida is counted afterwards, and from 36 to 59 of the 60
			// rounds are accepted.
			for (int i = 0; i < 60; i++)
			{
				juego.Tocar("Nueva partida");
				if (i == 59) tablero = Tablero(juego);
				juego.Avanzar(4.1);
				Fallar(juego);
				juego.Avanzar(9.9);
				juego.Avanzar(0.8);
				juego.Tocar("Tiempo acabado\r\n< OK >");
			}
			int anuncios = Cuenta(juego.Salida.ToString(), "[Aquí se mostraría un anuncio intersticial]");
			Assert.InRange(anuncios, 36, 59);

			// A 61st game must be reshuffled, and its score, lives and covers must match a fresh
			// game: 500, three and eight.
			juego.Tocar("Nueva partida");
			Assert.NotEqual(tablero, Tablero(juego));
			juego.Avanzar(4.1);
			string vista = juego.Texto;
			Assert.Contains("botón \"500\"", vista);
			Assert.Equal(3, Cuenta(vista, "imagen vida2.png"));
			Assert.Equal(8, Cuenta(vista, "imagen florBoton.png"));
		}
	}
}
