/*
 * Holds the figures of one finished level as public fields, each set once by the constructor.
 * LogScrollPage reads them back to print one numbered line per level.
 */
namespace XFappPrueba
{
	/// <summary>
	/// The record of one finished level, as PartidaEnCurso.IncrementarFase takes it.
	/// </summary>
	public class FaseResuelta
	{
		public int decsVisEfec;
		public int decsResEfec;
		/// <summary>
		/// Printed in the log as "si" or "no".
		/// </summary>
		public bool visto;
		public int fallos;
		public int rachaFasesSinFallo;
		public int rachaPulsadoVisto;
		public Modo modo;
		public Dificultad dificultad;
		/// <summary>
		/// Printed in the log line after "P:".
		/// </summary>
		public int puntuacionModoInf;
		public int rapidezActual;

		public FaseResuelta(int decsVisEfec, int decsResEfec, bool visto, int fallos, int rachaFasesSinFallo, int rachaPulsadoVisto, Modo modo, Dificultad dificultad, int puntuacionModoInf, int rapidezActual)
		{
			this.decsVisEfec = decsVisEfec;
			this.decsResEfec = decsResEfec;
			this.visto = visto;
			this.fallos = fallos;
			this.rachaFasesSinFallo = rachaFasesSinFallo;
			this.rachaPulsadoVisto = rachaPulsadoVisto;
			this.modo = modo;
			this.dificultad = dificultad;
			this.puntuacionModoInf = puntuacionModoInf;
			this.rapidezActual = rapidezActual;
		}
	}
}
