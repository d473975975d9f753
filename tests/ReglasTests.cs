using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace XFappPrueba.Tests
{
	public class ReglasTests
	{
		static Partida NuevaPartida(Modo modo, Dificultad dificultad) =>
			new Partida(new Settings(modo, dificultad, Tema.Frutas, Destinatario.PublicoGeneral));

		[Fact]
		public void Tiempos_de_visualizacion_por_modo_con_su_suelo_y_su_tope()
		{
			// Arcade gives 3600 ms at phase 7, Cartas shows no cards at all, and Infinito Dificil
			// starts at 2000 ms.
			Assert.Equal(3600, NuevaPartida(Modo.Arcade, Dificultad.Normal).getTotMsVIS(7));
			Assert.Equal(0, NuevaPartida(Modo.Cartas, Dificultad.Normal).getTotMsVIS(1));
			Assert.Equal(2000, NuevaPartida(Modo.Infinito, Dificultad.Dificil).getTotMsVIS(1));

			Partida facil = NuevaPartida(Modo.Infinito, Dificultad.Facil);
			Assert.Equal(3500, facil.getTotMsVIS(1));
			// Each missed visto adds 251 ms: 3500 becomes 3751, split as 3 s and 751 ms.
			// Twenty-one steps would reach 8771, so 6010 is a ceiling, and 30 decrements stop at a
			// floor of 990. One increment from the floor returns to 3500, not to 990 + 251.
			facil.incrementarPorNoPulsarVisto();
			Assert.Equal(3751, facil.getTotMsVIS(2));
			Assert.Equal(3, facil.getSegsVisualizacion(2));
			Assert.Equal(751, facil.getMiliSegsVisualizacion(2));
			for (int i = 0; i < 20; i++) facil.incrementarPorNoPulsarVisto();
			Assert.Equal(6010, facil.getTotMsVIS(3));
			for (int i = 0; i < 30; i++) facil.decrementarPorPulsarVisto();
			Assert.Equal(990, facil.getTotMsVIS(4));
			facil.incrementarPorNoPulsarVisto();
			Assert.Equal(3500, facil.getTotMsVIS(5));
		}

		[Fact]
		public void Tiempos_de_resolucion_por_modo_y_dificultad_con_sus_suelos()
		{
			Assert.Equal(14, NuevaPartida(Modo.Arcade, Dificultad.Normal).getSegsResolucion(6));
			// Arcade Facil at phase 500 gives 8 seconds, its floor.
			Assert.Equal(8, NuevaPartida(Modo.Arcade, Dificultad.Facil).getSegsResolucion(500));

			Assert.Equal(27, NuevaPartida(Modo.Infinito, Dificultad.Facil).getSegsResolucion(1));
			Assert.Equal(23, NuevaPartida(Modo.Infinito, Dificultad.Normal).getSegsResolucion(1));
			// Infinito Normal goes from 23 at phase 1 to 19 at phase 45, and by phase 300 it stops
			// at 12, the value Dificil starts with.
			Assert.Equal(19, NuevaPartida(Modo.Infinito, Dificultad.Normal).getSegsResolucion(45));
			Assert.Equal(12, NuevaPartida(Modo.Infinito, Dificultad.Normal).getSegsResolucion(300));
			Assert.Equal(12, NuevaPartida(Modo.Infinito, Dificultad.Dificil).getSegsResolucion(1));
			Partida rapida = NuevaPartida(Modo.Infinito, Dificultad.Normal);
			// msIncrementoRapidez is public and shifts the time directly: a value of -1500 takes
			// phase 1 from 23 to 22 seconds.
			rapida.msIncrementoRapidez = -1500;
			Assert.Equal(22, rapida.getSegsResolucion(1));

			Assert.Equal(30, NuevaPartida(Modo.Cartas, Dificultad.Facil).getSegsResolucion(1));
			// Cartas Normal gives 16 at phase 15 and 15 at phase 40. Dificil goes from 20 at phase
			// 1 to 10 at phase 40.
			Assert.Equal(16, NuevaPartida(Modo.Cartas, Dificultad.Normal).getSegsResolucion(15));
			Assert.Equal(15, NuevaPartida(Modo.Cartas, Dificultad.Normal).getSegsResolucion(40));
			Assert.Equal(20, NuevaPartida(Modo.Cartas, Dificultad.Dificil).getSegsResolucion(1));
			Assert.Equal(10, NuevaPartida(Modo.Cartas, Dificultad.Dificil).getSegsResolucion(40));
		}

		[Fact]
		public void Fallos_y_celdas_por_modo()
		{
			Partida arcade = NuevaPartida(Modo.Arcade, Dificultad.Dificil);
			// Arcade Dificil allows 9 misses at phase 11 and grows from 6 cells at phase 1 to the
			// full 12. Infinito Facil plays 10 cells.
			Assert.Equal(9, arcade.getMaxFallos(11));
			Assert.Equal(12, arcade.getNumCeldas(11));
			Assert.Equal(6, arcade.getNumCeldas(1));
			Assert.Equal(8, NuevaPartida(Modo.Infinito, Dificultad.Facil).getMaxFallos(1));
			Assert.Equal(10, NuevaPartida(Modo.Infinito, Dificultad.Facil).getNumCeldas(1));
			Assert.Equal(12, NuevaPartida(Modo.Infinito, Dificultad.Normal).getNumCeldas(1));
			Assert.Equal(10, NuevaPartida(Modo.Cartas, Dificultad.Normal).getMaxFallos(1));
			Assert.Equal(12, NuevaPartida(Modo.Cartas, Dificultad.Normal).getNumCeldas(1));
		}

		[Fact]
		public void La_rapidez_sube_baja_o_se_queda_y_tiene_tope()
		{
			Partida partida = NuevaPartida(Modo.Infinito, Dificultad.Normal);
			// Returns 1 for fast times (10 and 175) and 0 for a slow one (1000). The field moves
			// to -1500 after the two fast calls and to 3000 after four slow ones. Thirty calls
			// with 0 stop it at -15000, where getRapidezActual gives 10.
			Assert.Equal(1, partida.increOdecrePorRapidez(10, 1));
			Assert.Equal(1, partida.increOdecrePorRapidez(175, 1));
			Assert.Equal(-1500, partida.msIncrementoRapidez);
			for (int i = 0; i < 4; i++) Assert.Equal(0, partida.increOdecrePorRapidez(1000, 1));
			Assert.Equal(3000, partida.msIncrementoRapidez);
			for (int i = 0; i < 30; i++) partida.increOdecrePorRapidez(0, 1);
			Assert.Equal(-15000, partida.msIncrementoRapidez);
			Assert.Equal(10, partida.getRapidezActual(1));
		}

		[Fact]
		public void Rachas_y_puntos_de_la_partida_en_curso()
		{
			var settings = new Settings(Modo.Infinito, Dificultad.Normal, Tema.Frutas, Destinatario.PublicoGeneral);
			var enCurso = new PartidaEnCurso(settings);
			// Inicializar puts Infinito at phase 1.
			enCurso.Inicializar(settings);
			Assert.Equal(1, enCurso.fase);

			enCurso.Visto();
			enCurso.rapidezActual = 4;
			enCurso.decsVisEfec = 12;
			Assert.Equal(100, enCurso.getPuntuacionModoInf_Visto());
			// IncrementarFase adds the phase points to puntuacionModoInf, snapshots the phase in a
			// FaseResuelta, and then clears visto and decsVisEfec for the next phase. The snapshot
			// keeps the 12 tenths and a streak of 1.
			enCurso.IncrementarFase();
			FaseResuelta primera = enCurso.getFaseResuelta();
			Assert.Equal(2, enCurso.fase);
			Assert.Equal(1 * 4 * 10 + 100 + 100 + 1 * 4 * 1 * 10, enCurso.puntuacionModoInf);
			Assert.True(primera.visto);
			Assert.Equal(12, primera.decsVisEfec);
			Assert.Equal(1, primera.rachaFasesSinFallo);
			Assert.False(enCurso.visto);
			Assert.Equal(0, enCurso.decsVisEfec);

			// A second phase with visto raises both streaks to 2.
			enCurso.Visto();
			enCurso.IncrementarFase();
			Assert.Equal(2, enCurso.rachaPulsadoVisto);
			Assert.Equal(2, enCurso.rachaFasesSinFallo);
			Assert.Equal(860, Partida.incrementoPuntos(2, 3, 4));

			// A single miss resets both streaks and the miss count.
			enCurso.fallos = 1;
			enCurso.IncrementarFase();
			Assert.Equal(0, enCurso.rachaFasesSinFallo);
			Assert.Equal(0, enCurso.rachaPulsadoVisto);
			Assert.Equal(0, enCurso.fallos);

			// settings is the same object passed before, changed in place. Inicializar reads it
			// again, and Arcade Dificil starts at phase 11 with the points and streaks cleared.
			settings.modo = Modo.Arcade;
			settings.dificultad = Dificultad.Dificil;
			enCurso.Inicializar(settings);
			Assert.Equal(11, enCurso.fase);
			Assert.Equal(0, enCurso.puntuacionModoInf);
			Assert.Equal(0, enCurso.rachaFasesSinFallo);
		}

		[Fact]
		public void Mezclar_pone_cada_imagen_dos_veces_y_99_en_las_celdas_que_no_se_juegan()
		{
			Juego.IniciarTelefono();
			var imagenes = new Imagenes(new Settings(Modo.Arcade, Dificultad.Normal, Tema.Flores, Destinatario.PublicoGeneral), 3, 4);
			// With numIm at 8, mezclar(6) fills the 8 playable cells with four of flor01 to
			// flor06, each used twice. The other 4 cells show flor99.png.
			imagenes.numIm = 8;
			imagenes.mezclar(6);
			var fuentes = Enumerable.Range(0, 12).Select(i => ((FileImageSource)imagenes.getImagen(i).Source).File).ToList();

			Assert.Equal(4, fuentes.Count(f => f == "flor99.png"));
			Assert.Equal(4, Enumerable.Range(0, 12).Count(i => !imagenes.esJugable(i)));
			var jugables = fuentes.Where(f => f != "flor99.png").ToList();
			Assert.All(jugables, f => Assert.Matches("^flor0[1-6]\\.png$", f));
			Assert.All(jugables.GroupBy(f => f), g => Assert.Equal(2, g.Count()));
			int a = Enumerable.Range(0, 12).First(imagenes.esJugable);
			int b = Enumerable.Range(a + 1, 11 - a).First(i => fuentes[i] == fuentes[a]);
			Assert.True(imagenes.iguales(a, b));

			// The tema and numIm are changed on the same Imagenes before calling mezclar(13),
			// which then fills all 12 cells from huerta01 to huerta13.
			imagenes.settings.tema = Tema.Huerta;
			imagenes.numIm = 12;
			imagenes.mezclar(13);
			fuentes = Enumerable.Range(0, 12).Select(i => ((FileImageSource)imagenes.getImagen(i).Source).File).ToList();
			Assert.All(fuentes, f => Assert.Matches("^huerta(0[1-9]|1[0-3])\\.jpg$", f));

			// A new 4 by 4 Rubik board already holds 8 distinct files before any mezclar.
			imagenes = new Imagenes(new Settings(Modo.Arcade, Dificultad.Normal, Tema.Rubik, Destinatario.PublicoGeneral), 4, 4);
			Assert.Equal(8, Enumerable.Range(0, 16).Select(i => ((FileImageSource)imagenes.getImagen(i).Source).File).Distinct().Count());
		}

		[Fact]
		public void El_segundero_avisa_a_los_6_y_3_segundos_y_llama_al_final()
		{
			Juego.IniciarTelefono();
			var avisos = new List<int>();
			int finales = 0;
			Label barra1 = new Label(), barra2 = new Label();
			// Segundero receives the end callback, the warning callback, null, the two bar labels
			// and 10 seconds.
			var segundero = new Segundero(() => finales++, s => avisos.Add(s), null, barra1, barra2, 10);
			Telefono.Telefono.Bucle.Avanzar(TimeSpan.FromSeconds(4));
			Assert.Empty(avisos);
			// After 4 s, 40 tenths have passed and no warning has come yet. By 9.9 s the warning
			// callback has received 6 and then 3, and the end fires once at 10 s.
			Assert.Equal(40, segundero.getDecsTranscurridas());
			Telefono.Telefono.Bucle.Avanzar(TimeSpan.FromSeconds(5.9));
			Assert.Equal(new[] { 6, 3 }, avisos);
			Assert.Equal(0, finales);
			Assert.Equal(9, segundero.getSegsTranscurridos());
			Telefono.Telefono.Bucle.Avanzar(TimeSpan.FromSeconds(0.1));
			Assert.Equal(1, finales);
			int decimas = segundero.getDecsTranscurridas();
			// Five more seconds change nothing: the time stays at 10 s and the end does not fire
			// again.
			Telefono.Telefono.Bucle.Avanzar(TimeSpan.FromSeconds(5));
			Assert.Equal(1, finales);
			Assert.Equal(10, segundero.getSegsTranscurridos());
			Assert.Equal(decimas, segundero.getDecsTranscurridas());
		}
	}
}
