using System;
using Telefono;
using Xamarin.Forms;

namespace XFappPrueba.Consola
{
	/// <summary>
	/// The program's head for the stand-in phone, as the Android head is for a phone.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Telefono.Telefono.Iniciar();
			DependencyService.RegisterSingleton<ISQLite>(new SQLite_Consola());
			var app = new App();
			new Pantalla(app, Console.Out).Correr(Console.In);
		}
	}
}
