namespace XFappPrueba
{
	public class PaqueteModel
	{
		public int parametro;
	}
}
