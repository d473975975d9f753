/*
 * Tracks one game in progress: the current phase, its failures and visto flag, the two streaks and
 * the Infinito score. IncrementarFase closes a phase by updating the streaks, adding
 * Partida.incrementoPuntos and storing a FaseResuelta snapshot. It then clears the per-phase
 * fields.
 */
namespace XFappPrueba
{
	internal  class PartidaEnCurso
	{
		public int fase;
		public int fallosPermitidosAcumulados;
		public int msIncrementoAcumulado;
		private int _fallos;
		public bool visto;
		private int fasesSinFallo;
		private int fasesPulsadoVisto;
		public int rachaFasesSinFallo;
		public int rachaPulsadoVisto;
		public int puntuacionModoInf;
		public int decsVisEfec;
		public int decsResEfec;
		public int rapidezActual;
		FaseResuelta faseResuelta;
		private Settings settings;
		public PartidaEnCurso(Settings s)
		{
			settings = s;
		}
		public int fallos
		{
			get
			{
				return _fallos;
			}
			set
			{
				_fallos = value;
			}
		}
		/// <summary>
		/// Arcade starts at phase 1, 6 or 11 by difficulty. Every other mode starts at 1.
		/// </summary>
		public void Inicializar(Settings s)
		{
			settings = s;
			fase = 1;
			if (s.modo == Modo.Arcade)
			{
				if (s.dificultad == Dificultad.Normal) fase = 6;
				if (s.dificultad == Dificultad.Dificil) fase = 11;
			}
			fallosPermitidosAcumulados = 0;
			msIncrementoAcumulado = 0;
			visto = false;
			fallos = 0;
			fasesSinFallo = 0;
			puntuacionModoInf =0;
			rachaFasesSinFallo = 0;
			rachaPulsadoVisto = 0;
			decsVisEfec = 0;
			decsResEfec = 0;
			rapidezActual = 0;
		}
		public void IncrementarFase()
		{
			this.fase++;
			if (fallos == 0 && fase > 0) 
			{
				rachaFasesSinFallo++;
				fasesSinFallo ++;
			}
			else
			{
				rachaFasesSinFallo = 0;
			}
			if ( fase > 0 && visto) 
			{
				rachaPulsadoVisto++;
				fasesPulsadoVisto ++;
			}
			else
			{
				rachaPulsadoVisto = 0;
			}
			puntuacionModoInf = puntuacionModoInf + Partida.incrementoPuntos (rachaPulsadoVisto, rachaFasesSinFallo, rapidezActual); 
			// The snapshot is built before the per-phase fields are cleared below, so it records
			// the finished phase. getFaseResuelta returns null until the first call.
			faseResuelta = new FaseResuelta(decsVisEfec, decsResEfec, visto, fallos, rachaFasesSinFallo, rachaPulsadoVisto, settings.modo, settings.dificultad, puntuacionModoInf, rapidezActual);
			visto = false;
			fallos = 0;
			decsVisEfec = 0;
			decsResEfec = 0;
		}
		/// <summary>
		/// Previews the score during an open phase, adding only the visto bonus that
		/// IncrementarFase would give, (streak+1)*100.
		/// </summary>
		public int getPuntuacionModoInf_Visto()
		{
			int PuntuacionModoInf_Visto = puntuacionModoInf;
			if ( fase > 0 && visto) 
				PuntuacionModoInf_Visto = PuntuacionModoInf_Visto + (rachaPulsadoVisto + 1) * 100;
			return PuntuacionModoInf_Visto;
		}
		public void Visto()
		{
			visto = true;
		}
		public FaseResuelta getFaseResuelta()
		{
			return this.faseResuelta;
		}
	}
}
