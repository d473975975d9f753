/*
 * Checks that best scores are kept: across a restart on the same database, on the records page,
 * and in Records itself, where only a higher score replaces the stored one and each mode and
 * difficulty has its own field.
 */
using Xunit;

namespace XFappPrueba.Tests
{
	public class RecordsTests
	{
		[Fact]
		public void La_mejor_puntuacion_sigue_tras_volver_a_arrancar()
		{
			var juego = new Juego();
			// Letting the clock run out in Arcade gives 500 points. The second Juego keeps the
			// database, so the record survives while the score starts again at 0.
			juego.Tocar("Nueva partida");
			juego.Avanzar(14);
			juego.Avanzar(0.8);
			juego.Tocar("Tiempo acabado\r\n< OK >");
			Assert.Contains("texto \"Récord / 500\"", juego.Texto);

			string vista = new Juego(baseNueva: false).Texto;
			Assert.Contains("texto \"Puntuación / 0\"", vista);
			Assert.Contains("texto \"Récord / 500\"", vista);
		}

		[Fact]
		public void La_pagina_de_records_muestra_los_siete_y_se_cierra_con_OK()
		{
			// Seven distinct values show that each field lands in its own grid cell. Arcade spans
			// columns 1 to 3 of row 2, and Infinito and Cartas sit in rows 3 and 4, with the A, B
			// and C fields in columns 1, 2 and 3.
			var guardado = new Records { Record_ARC = 111, Record_INF_A = 222, Record_INF_B = 333, Record_INF_C = 444, Record_CAR_A = 555, Record_CAR_B = 666, Record_CAR_C = 777 };
			var juego = new Juego(guardado: guardado);
			juego.Tocar("Récords");
			string vista = juego.Texto;
			Assert.Contains("== RecordsPage", vista);
			Assert.Contains("imagen tituloFrutasReales.jpg", vista);
			Assert.Contains("texto \"Récords\"", vista);
			Assert.Contains("texto \"111\"  [f2 c1-3]", vista);
			Assert.Contains("texto \"222\"  [f3 c1]", vista);
			Assert.Contains("texto \"333\"  [f3 c2]", vista);
			Assert.Contains("texto \"444\"  [f3 c3]", vista);
			Assert.Contains("texto \"555\"  [f4 c1]", vista);
			Assert.Contains("texto \"666\"  [f4 c2]", vista);
			Assert.Contains("texto \"777\"  [f4 c3]", vista);

			juego.Tocar("OK");
			Assert.Contains("== HomePage", juego.Texto);
		}

		[Fact]
		public void Solo_se_guarda_una_puntuacion_mayor_y_cada_modo_y_dificultad_tiene_la_suya()
		{
			var records = new Records();
			// Arcade keeps a single record whatever the difficulty. A score of 200 under Dificil
			// does not replace 300 from Facil, and reading under Normal gives 300.
			records.setRecord(300, Modo.Arcade, Dificultad.Facil);
			records.setRecord(200, Modo.Arcade, Dificultad.Dificil);
			Assert.Equal(300, records.getRecord(Modo.Arcade, Dificultad.Normal));

			int valor = 10;
			foreach (Modo modo in new[] { Modo.Infinito, Modo.Cartas })
				foreach (Dificultad dificultad in new[] { Dificultad.Facil, Dificultad.Normal, Dificultad.Dificil })
					records.setRecord(valor++, modo, dificultad);
			Assert.Equal(10, records.Record_INF_A);
			Assert.Equal(11, records.Record_INF_B);
			Assert.Equal(12, records.Record_INF_C);
			Assert.Equal(13, records.Record_CAR_A);
			Assert.Equal(14, records.Record_CAR_B);
			Assert.Equal(15, records.Record_CAR_C);
			Assert.Equal(14, records.getRecord(Modo.Cartas, Dificultad.Normal));

			// Lower and equal scores leave the stored 14 in place; only 15 replaces it.
			records.setRecord(5, Modo.Cartas, Dificultad.Normal);
			records.setRecord(14, Modo.Cartas, Dificultad.Normal);
			Assert.Equal(14, records.getRecord(Modo.Cartas, Dificultad.Normal));
			records.setRecord(15, Modo.Cartas, Dificultad.Normal);
			Assert.Equal(15, records.getRecord(Modo.Cartas, Dificultad.Normal));
		}
	}
}
