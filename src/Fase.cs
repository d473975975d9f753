namespace XFappPrueba
{
	/// <summary>
	/// One entry of Partida's level table. The board is always 3 rows by 4 columns.
	/// </summary>
	public class Fase
	{
		public int fase;
		public int segsVisualizacion;
		public int milisegsVisualizacion;
		public int segsResolucion;
		public int maxFallos;
		public int numCeldas;
		public int filas = 3;
		public int columnas = 4;

		public Fase(int fase, int segsVisualizacion, int milisegsVisualizacion, int segsResolucion, int maxFallos, int numCeldas)
		{
			this.fase = fase;
			this.segsVisualizacion = segsVisualizacion;
			this.milisegsVisualizacion = milisegsVisualizacion;
			this.segsResolucion = segsResolucion;
			this.maxFallos = maxFallos;
			this.numCeldas = numCeldas;
		}
	}
}
