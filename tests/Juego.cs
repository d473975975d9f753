using System;
using System.IO;
using System.Linq;
using Telefono;
using Xamarin.Forms;
using XFappPrueba.Consola;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XFappPrueba.Tests
{
	/// <summary>
	/// Starts the game as the head does, on a database in a temporary folder, with the screen and
	/// the console written to Salida.
	/// </summary>
	public class Juego
	{
		static readonly string Carpeta = Path.Combine(Path.GetTempPath(), "XFappPrueba.Tests");

		public readonly StringWriter Salida = new StringWriter();
		public readonly App App;
		public readonly Pantalla Pantalla;

		/// <summary>
		/// baseNueva empties the database first, keeping only the guardado row where one is given;
		/// without it the game starts again on the database as the last one left it. The phone is
		/// ancho x alto upright.
		/// </summary>
		public Juego(bool baseNueva = true, Records guardado = null, double ancho = 360, double alto = 640)
		{
			IniciarTelefono();
			var sqlite = new SQLite_Consola(Carpeta);
			if (baseNueva)
			{
				using (var conexion = sqlite.GetConnection())
				{
					conexion.CreateTable<Records>();
					conexion.DeleteAll<Records>();
					if (guardado != null) conexion.Insert(guardado);
				}
			}
			DependencyService.RegisterSingleton<ISQLite>(sqlite);
			Console.SetOut(Salida);
			App = new App();
			Pantalla = new Pantalla(App, Salida, ancho, alto);
			Pantalla.Mostrar();
		}

		/// <summary>
		/// Starts the stand-in phone anew once an earlier test's animations have run out: one left
		/// running would keep Imagenes' popup flag set.
		/// </summary>
		public static void IniciarTelefono()
		{
			Telefono.Telefono.Bucle?.Avanzar(TimeSpan.FromMinutes(1));
			Telefono.Telefono.Iniciar();
		}

		public HomePage Inicio => (HomePage)App.MainPage;

		public string Texto => Pantalla.Mostrar();

		/// <summary>
		/// Draws the screen and taps the first numbered button that fits.
		/// </summary>
		public void Tocar(Func<Button, bool> cual)
		{
			Pantalla.Mostrar();
			Pantalla.Tocar(Pantalla.Botones.ToList().FindIndex(b => cual(b)) + 1);
		}

		public void Tocar(string texto) => Tocar(b => b.Text == texto);

		/// <summary>
		/// Taps the covering button of grid cell n (0 to 11).
		/// </summary>
		public void TocarCelda(int n) => Tocar(b => b.ClassId == n.ToString());

		/// <summary>
		/// Taps the button under the grid, the one that covers the cards while they are on view.
		/// </summary>
		public void TocarVisto() => Tocar(b => b.Parent == Inicio.Content);

		/// <summary>
		/// Opens the settings page, taps the buttons with these texts and closes it with OK.
		/// </summary>
		public void Configurar(params string[] textos)
		{
			Tocar("Configuración");
			foreach (string texto in textos) Tocar(texto);
			Tocar("OK");
		}

		public void Avanzar(double segundos)
		{
			Telefono.Telefono.Bucle.Avanzar(TimeSpan.FromSeconds(segundos));
		}
	}
}
