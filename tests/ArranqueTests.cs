using Xunit;

namespace XFappPrueba.Tests
{
	public class ArranqueTests
	{
		[Fact]
		public void El_juego_arranca_en_el_menu()
		{
			string pantalla = new Juego().Texto;

			Assert.Contains("texto \"Puntuación / 0\"", pantalla);
			Assert.Contains("texto \"Récord / 0\"", pantalla);
			Assert.Contains("botón \"Récords\"", pantalla);
			Assert.Contains("botón \"Nueva partida\"", pantalla);
			Assert.Contains("botón \"Configuración\"", pantalla);
		}
	}
}
