/*
 * Stores best scores in a SQLite row: one for Arcade and one per difficulty for Infinito and
 * Cartas. setRecord raises only the entry matching the mode and difficulty, and getRecord reads it
 * back.
 */
using SQLite;

namespace XFappPrueba
{
	public class Records
	{
		/// <summary>
		/// SQLite assigns this key when the row is inserted.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int ID 
		{
			get;
			set;
		}
		public int Record_ARC
		{
			get;
			set;
		}
		public int Record_INF_A
		{
			get;
			set;
		}
		public int Record_INF_B
		{
			get;
			set;
		}
		public int Record_INF_C
		{
			get;
			set;
		}
		public int Record_CAR_A
		{
			get;
			set;
		}
		public int Record_CAR_B
		{
			get;
			set;
		}
		public int Record_CAR_C
		{
			get;
			set;
		}

		public Records()
		{
			Record_ARC = 0; 
			Record_INF_A= 0;
			Record_INF_B= 0;
			Record_INF_C= 0;
			Record_CAR_A= 0;
			Record_CAR_B= 0;
			Record_CAR_C= 0;
		}
		/// <summary>
		/// Keeps the maximum, so a lower or equal score leaves the record unchanged. Arcade ignores
		/// the difficulty.
		/// </summary>
		public void setRecord (int punt, Modo m, Dificultad d)
		{
			if (m == Modo.Arcade && punt > Record_ARC) {Record_ARC = punt;}	
			if (m == Modo.Infinito && d == Dificultad.Facil && punt > Record_INF_A) {Record_INF_A = punt;}	
			if (m == Modo.Infinito && d == Dificultad.Normal && punt > Record_INF_B ){Record_INF_B = punt;}
			if (m == Modo.Infinito && d == Dificultad.Dificil && punt > Record_INF_C){Record_INF_C = punt;}
			if (m == Modo.Cartas && d == Dificultad.Facil && punt > Record_CAR_A) {Record_CAR_A = punt;}	
			if (m == Modo.Cartas && d == Dificultad.Normal && punt > Record_CAR_B){ Record_CAR_B = punt;}
			if (m == Modo.Cartas && d == Dificultad.Dificil && punt > Record_CAR_C){ Record_CAR_C = punt;}
		}
		public int getRecord (Modo m, Dificultad d)
		{
			if (m == Modo.Arcade) {return Record_ARC;}	
			if (m == Modo.Infinito && d == Dificultad.Facil ) {return Record_INF_A;}	
			if (m == Modo.Infinito && d == Dificultad.Normal) {return Record_INF_B;}
			if (m == Modo.Infinito && d == Dificultad.Dificil){return Record_INF_C;}
			if (m == Modo.Cartas && d == Dificultad.Facil ) {return Record_CAR_A;}	
			if (m == Modo.Cartas && d == Dificultad.Normal){return Record_CAR_B;}
			if (m == Modo.Cartas && d == Dificultad.Dificil){return Record_CAR_C;}
			// Returned when the mode and difficulty match no stored record.
			return -1;
		}
	}
}
