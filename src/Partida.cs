/*
 * Supplies per-phase game parameters and the phase scoring formula. Each getter branches on the
 * Settings mode: Arcade reads a fixed phase table, Infinito derives values from the difficulty
 * plus two adaptive offsets, and Cartas computes solve time from the phase number. The adjust
 * methods move the offsets msIncrementoVis and msIncrementoRapidez, and the getters read them, so
 * Inicializar must zero them before a new game.
 */
namespace XFappPrueba
{
	public class Partida
	{
		const int MILISEGS_VISU_INF_FACIL = 3500;
		const int MILISEGS_VISU_INF_NORMAL = 3000;
		const int MILISEGS_VISU_INF_DIFICIL = 2000;
		const int MILISEGS_VISU_INF_MINIMO = 990;

		const int SEGS_RESO_INF_FACIL = 27;
		const int SEGS_RESO_INF_NORMAL = 23;
		const int SEGS_RESO_INF_DIFICIL = 12;
		const int SEGS_RESO_INF_MINIMO = 2;
		private int puntos;
		private int fallosExtra;
		private int Perfectos;
		public int msIncrementoVis;
		public int msIncrementoRapidez;
		private Fase[] fases = new Fase[1000];
		public int faseActual = 1;

		private Settings settings;
		/// <summary>
		/// Every slot first gets one default Fase, then slots 0 to 29 are overwritten. Phases from
		/// 30 on share the default. The table is indexed directly by phase number, so any fase
		/// passed to the getters must lie in 0..999.
		/// </summary>
		public Partida(Settings s)
		{
			settings = s;
			for (int i = 0; i< 1000; i++)
			{
				fases[i] = new Fase(i, 1, 0, 8, 1, 12);
			}
			fases[0] = new Fase(0, 6, 100, 30, 4, 6);
			fases[1] = new Fase(1, 6, 100, 30, 4, 6);
			fases[2] = new Fase(2, 5, 100, 20, 3, 6);
			fases[3] = new Fase(3, 4, 100, 16, 3, 6);
			fases[4] = new Fase(4, 4, 100, 15, 3, 6);
			fases[5] = new Fase(5, 5, 100, 16, 3, 8);
			fases[6] = new Fase(6, 4, 100, 14, 3, 8);
			fases[7] = new Fase(7, 3, 600, 12, 3, 8);
			fases[8] = new Fase(8, 3, 100, 10, 3, 8);
			fases[9] = new Fase(9, 4, 100, 20, 4, 10);
			fases[10] = new Fase(10, 4, 100, 18, 4, 10);
			fases[11] = new Fase(11, 6, 100, 30, 9, 12);
			fases[12] = new Fase(12, 5, 600, 26, 9, 12);
			fases[13] = new Fase(13, 5, 100, 22, 8, 12);
			fases[14] = new Fase(14, 4, 100, 20, 7, 12);
			fases[15] = new Fase(15, 3, 100, 18, 6, 12);
			fases[16] = new Fase(16, 2, 800, 16, 5, 12);
			fases[17] = new Fase(17, 2, 600, 14, 4, 12);
			fases[18] = new Fase(18, 2, 400, 12, 3, 12);
			fases[19] = new Fase(19, 2, 200, 11, 3, 12);
			fases[20] = new Fase(20, 2, 100, 10, 3, 12);
			fases[21] = new Fase(21, 1, 990, 10, 3, 12);
			fases[22] = new Fase(22, 1, 900, 10, 3, 12);
			fases[23] = new Fase(23, 1, 800, 9, 2, 12);
			fases[24] = new Fase(24, 1, 600, 9, 2, 12);
			fases[25] = new Fase(25, 1, 500, 9, 2, 12);
			fases[26] = new Fase(26, 1, 400, 9, 2, 12);
			fases[27] = new Fase(27, 1, 300, 9, 2, 12);			
			fases[28] = new Fase(28, 1, 200, 9, 2, 12);
			fases[29] = new Fase(29, 1, 100, 9, 2, 12);
		}
		public void Inicializar()
		{
			puntos = 0;
			fallosExtra = 0;
			Perfectos = 0;
			msIncrementoRapidez = 0;
			msIncrementoVis = 0;
		}
		/// <summary>
		/// Reads the speed level without changing the offset. Example, Dificil: 12 s gives a range
		/// of 10000 ms and a step of 1000, so an offset of -3500 yields level 3, and any positive
		/// offset yields 0.
		/// </summary>
		public int getRapidezActual(int fase)
		{
			int rangoMs = (getSegsInicialesResolucion(fase) - SEGS_RESO_INF_MINIMO) * 1000;
			if (rangoMs > 15000) rangoMs = 15000;
			int pasoRapidez = rangoMs / 10;  
			int RapidezActual = -msIncrementoRapidez / (pasoRapidez);
			if (RapidezActual < 0) RapidezActual = 0;
			return RapidezActual;
		}
		/// <summary>
		/// Adapts the Infinito solve-time offset and returns the new speed level. The current
		/// limit, in tenths, is compared with decSecRes. If it exceeds decSecRes by more than 50,
		/// the time shrinks one step. By less than 40, it grows one step. From 40 to 50, it stays
		/// the same.
		/// </summary>
		public int increOdecrePorRapidez(int decSecRes, int fase)
		{
			int rangoMs = (getSegsInicialesResolucion(fase) - SEGS_RESO_INF_MINIMO) * 1000;
			if (rangoMs > 15000) rangoMs = 15000;
			int pasoRapidez = rangoMs / 10; 
			int decsResolucion = 10 * getSegsResolucion(fase);
			// Example, Facil phase 1: 27 s gives 25000 ms capped to 15000 and a step of 1500. A
			// zero offset gives a limit of 270, so decSecRes 200 moves the offset to -1500, the
			// limit to 26 s and the level to 1.
			if (decsResolucion > decSecRes + 50) msIncrementoRapidez = msIncrementoRapidez - pasoRapidez;
			if (decsResolucion < decSecRes + 40) msIncrementoRapidez = msIncrementoRapidez + pasoRapidez;
			// The increment is kept within [-rangoMs, 2 steps], so the solve time can grow by at
			// most two steps.
			if (msIncrementoRapidez > 2 * pasoRapidez) 
				msIncrementoRapidez = 2 * pasoRapidez; 
			if (msIncrementoRapidez < -rangoMs) 
				msIncrementoRapidez = -rangoMs; 
			int RapidezActual = -msIncrementoRapidez / (pasoRapidez);
			if (RapidezActual < 0) RapidezActual = 0;
			return RapidezActual;
		}
		/// <summary>
		/// Lengthens display time by a tenth of its range, base minus 990 ms. The offset is capped
		/// at the range, and any offset still negative after the step is raised to 0.
		/// </summary>
		public void incrementarPorNoPulsarVisto()
		{
			msIncrementoVis = msIncrementoVis + (getTotMsVisInicialesPorNivel() - MILISEGS_VISU_INF_MINIMO) / 10;
			if (msIncrementoVis > getTotMsVisInicialesPorNivel() - MILISEGS_VISU_INF_MINIMO) 
				msIncrementoVis = getTotMsVisInicialesPorNivel() - MILISEGS_VISU_INF_MINIMO;
			if (msIncrementoVis < 0) msIncrementoVis = 0;
		}
		/// <summary>
		/// Shortens display time by the same tenth, so base plus offset never drops below 990 ms.
		/// Example, Normal: base 3000 gives a step of 201 and totals within 990..5010 ms.
		/// </summary>
		public void decrementarPorPulsarVisto()
		{
			msIncrementoVis = msIncrementoVis - (getTotMsVisInicialesPorNivel() - MILISEGS_VISU_INF_MINIMO) / 10;
			if (msIncrementoVis < -(getTotMsVisInicialesPorNivel() - MILISEGS_VISU_INF_MINIMO)) 
				msIncrementoVis = -(getTotMsVisInicialesPorNivel() - MILISEGS_VISU_INF_MINIMO);
		}
		private int getTotMsVisInicialesPorNivel()
		{
			int totMs = MILISEGS_VISU_INF_FACIL;
			if (settings.dificultad == Dificultad.Normal) totMs = MILISEGS_VISU_INF_NORMAL;
			if (settings.dificultad == Dificultad.Dificil) totMs = MILISEGS_VISU_INF_DIFICIL;
			return totMs;
		}
		public int getTotMsVIS(int fase)
		{
			return getSegsVisualizacion (fase)*1000 + getMiliSegsVisualizacion(fase);
		}
		/// <summary>
		/// In Infinito, seconds and milliseconds split base plus offset: 2799 ms gives 2 and 799,
		/// which getTotMsVIS joins back. Modes other than Arcade and Infinito get 0.
		/// </summary>
		public int getSegsVisualizacion (int fase)
		{
			int segs = 0;
			if (settings.modo == Modo.Arcade) segs = fases [fase].segsVisualizacion; 
			if (settings.modo == Modo.Infinito) segs = (getTotMsVisInicialesPorNivel () + msIncrementoVis) / 1000; 
			return segs;
		}
		public int getMiliSegsVisualizacion (int fase)
		{
			int miliSegs = 0;
			if (settings.modo == Modo.Arcade) miliSegs = fases [fase].milisegsVisualizacion; 
			if (settings.modo == Modo.Infinito) miliSegs = (getTotMsVisInicialesPorNivel () + msIncrementoVis) % 1000; 
			return miliSegs; 
		}
		/// <summary>
		/// Infinito starting solve time before the offset. Dificil is fixed at 12 s. The other
		/// difficulties start at 23 or 27 s and lose one second per ten phases, never going below
		/// 12. Example: Normal phase 45 gives 19 s.
		/// </summary>
		private int getSegsInicialesResolucion (int fase)
		{
			int segs;
			if (settings.dificultad == Dificultad.Dificil) {
				segs= SEGS_RESO_INF_DIFICIL; //dificil
			}
			else
			{
				segs = SEGS_RESO_INF_NORMAL;
				if (settings.dificultad == Dificultad.Facil) segs= SEGS_RESO_INF_FACIL;
				segs = segs - fase/10; //una parte de la dificultad está en lo que tarda el visTim
				if (segs<SEGS_RESO_INF_DIFICIL) segs=SEGS_RESO_INF_DIFICIL;
			}
			return segs;
		}
		public int getSegsResolucion (int fase)
		{
			int segs = 30;
			if (settings.modo == Modo.Arcade) segs = fases [fase].segsResolucion; 
			if (settings.modo == Modo.Infinito) 
			{
				segs = getSegsInicialesResolucion(fase);
				// The millisecond offset is truncated toward zero, so -1500 removes only 1 s.
				segs = segs + msIncrementoRapidez / 1000;
			}
			if (settings.modo == Modo.Cartas) 
			{ 
				// Cartas starts at 30 s, or 20 on Dificil, plus one at phase 0. It loses a second
				// per phase down to 15, or 10 on Dificil. Example: Normal phase 20 gives 11, which
				// is raised to 15.
				if (settings.dificultad == Dificultad.Dificil) segs = 20; else segs = 30;
				segs = segs+1 - fase;
				if (segs<10 && settings.dificultad == Dificultad.Dificil) segs = 10; 
				if (segs<15 && settings.dificultad != Dificultad.Dificil) segs = 15; 
			}
			return segs;

		}
		public int getMaxFallos (int fase)
		{
			int fallos = 10;
			if (settings.modo == Modo.Arcade) fallos = fases [fase].maxFallos; 
			if (settings.modo == Modo.Infinito) 
			{ 
				fallos = 8;
			}
			return fallos; 
		}
		public int getNumCeldas (int fase)
		{
			int celdas = 12; 
			if (settings.modo == Modo.Arcade) celdas = fases [fase].numCeldas; 
			if (settings.modo == Modo.Infinito) 
			{
				if (settings.dificultad == Dificultad.Facil)
					celdas =10; 
				else
					celdas =12; 
			}
			return celdas;
		}
		/// <summary>
		/// Rows and columns come from the table in every mode.
		/// </summary>
		public int getFilas (int fase)
		{
			return fases [fase].filas;
		}
		public int getColumnas (int fase)
		{
			return fases [fase].columnas;
		}
		/// <summary>
		/// Each streak adds 100 per step. The perfect streak also adds speed times 10, and speed
		/// times the visto streak times 10. Example: visto 2, perfect 3, speed 1 gives
		/// 30+300+200+60 = 590.
		/// </summary>
		public static int incrementoPuntos (int rachaVisto, int rachaPerfect, int rapidez)
		{
			return incrementoPuntosPerfectRapidez(rachaPerfect,rapidez)+incrementoPuntosPerfect(rachaPerfect)+incrementoPuntosVisto(rachaVisto)+incrementoPuntosCombo3(rachaVisto, rachaPerfect, rapidez);
		}
		public static int incrementoPuntosVisto (int rachaVisto)
		{
			return rachaVisto * 100;
		}
		public static int incrementoPuntosPerfect (int rachaPerfect)
		{
			return rachaPerfect * 100 ;
		}
		public static int incrementoPuntosCombo3 (int rachaVisto, int rachaPerfect, int rapidez)
		{
			return rachaPerfect * rapidez * rachaVisto * 10; // +combo3
		}
		public static int incrementoPuntosPerfectRapidez (int rachaPerfect, int rapidez)
		{
			return rachaPerfect * rapidez * 10;
		}
	}	
}
