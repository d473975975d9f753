/*
 * Builds a modal page that lists the given levels in list order. Each level is one white label on
 * a translucent black band, and the labels sit in a scroll view that takes all the height left
 * above an OK button. OK pops the modal and re-enables the caller's log button.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace XFappPrueba
{
	/// <summary>
	/// Developer mode's log: one line for each level finished in this run of the game.
	/// </summary>
	public class LogScrollPage : ContentPage
	{
		public LogScrollPage(List<FaseResuelta> fasesResueltas, HomePage paginaLlamadora)
		{
			BackgroundImageSource = "fondo.JPG";

			StackLayout lineas = new StackLayout { Spacing = 2 };
			// Lines are numbered from 1 (i + 1), so the first level reads "1. ...". An empty list
			// leaves only the OK button.
			for (int i = 0; i < fasesResueltas.Count; i++) {
				FaseResuelta f = fasesResueltas[i];
				lineas.Children.Add(new Label {
					Text = (i + 1) + ". " + f.modo + " " + f.dificultad
						+ " vis:" + f.decsVisEfec + " res:" + f.decsResEfec
						+ " visto:" + (f.visto ? "si" : "no") + " fallos:" + f.fallos
						+ " sinFallo:" + f.rachaFasesSinFallo + " pulsadoVisto:" + f.rachaPulsadoVisto
						+ " rapidez:" + f.rapidezActual + " P:" + f.puntuacionModoInf,
					TextColor = Color.White,
					BackgroundColor = Color.FromRgba(0, 0, 0, 125)
				});
			}

			Button btnOkLog = RecordsPage.CrearBotonOk();
			btnOkLog.Clicked += (a, b) =>
			{
				Navigation.PopModalAsync();
				// Turns the caller's log button back on so the log can be opened again.
				paginaLlamadora.boton_Log.IsEnabled = true;
			};

			Grid GridLog = new Grid { RowSpacing = 0 };
			// The star row takes whatever height the Auto row left after fitting the button.
			GridLog.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			GridLog.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			GridLog.Children.Add(new ScrollView { Content = lineas }, 0, 0);
			GridLog.Children.Add(btnOkLog, 0, 1);

			Content = GridLog;
		}
	}
}
