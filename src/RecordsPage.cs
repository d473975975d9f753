/*
 * Builds a modal grid of best scores with six rows and four equal columns. The top row holds a
 * banner image with the title over it; the next row holds the difficulty headings. Below them come
 * one row for Arcade and one row each for Infinito and Cartas, all read through Records.getRecord,
 * and OK pops the modal. CrearBotonOk is shared with LogScrollPage.
 */
using System;
using Xamarin.Forms;
using XFappPrueba.Idiomas;

namespace XFappPrueba
{
	/// <summary>
	/// The best scores: Arcade's, and Infinito's and Cartas's for each difficulty.
	/// </summary>
	public class RecordsPage : ContentPage
	{
		public RecordsPage(Records records, Destinatario destinatario)
		{
			BackgroundImageSource = "fondo.JPG";

			Grid GridRecords = new Grid { ColumnSpacing = 3, RowSpacing = 0 };
			// Rows 0 to 4 split the height equally; row 5 is Auto so the OK button keeps its own
			// height.
			for (int fila = 0; fila < 5; fila++) {
				GridRecords.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			}
			GridRecords.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			for (int columna = 0; columna < 4; columna++) {
				GridRecords.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			}

			Image imgBanner = new Image { Source = "tituloFrutas.jpg", Aspect = Aspect.AspectFill };
			// Only PublicoGeneral switches the banner to the other image.
			if (destinatario == Destinatario.PublicoGeneral)
				imgBanner.Source = "tituloFrutasReales.jpg";
			GridRecords.Children.Add(imgBanner, 0, 4, 0, 1);
			// The title is added to the same cell after the image, so it is drawn on top of it.
			GridRecords.Children.Add(CrearTexto(Textos.Menu_Principal_Records, 50), 0, 4, 0, 1);

			GridRecords.Children.Add(CrearTexto(Textos.Dificultad_Facil, 20), 1, 1);
			GridRecords.Children.Add(CrearTexto(Textos.Dificultad_Normal, 20), 2, 1);
			GridRecords.Children.Add(CrearTexto(Textos.Dificultad_Dificil, 20), 3, 1);

			GridRecords.Children.Add(CrearTexto(Textos.Modo_Arcade, 20), 0, 2);
			// Arcade has a single score, read under Dificultad.Normal, and it spans columns 1 to
			// 3.
			GridRecords.Children.Add(CrearTexto(records.getRecord(Modo.Arcade, Dificultad.Normal).ToString(), 30), 1, 4, 2, 3);

			GridRecords.Children.Add(CrearTexto(Textos.Modo_Infinito, 20), 0, 3);
			GridRecords.Children.Add(CrearTexto(Textos.Modo_Cartas, 20), 0, 4);
			foreach (Dificultad d in Enum.GetValues(typeof(Dificultad))) {
				// The column is 1 + the enum's integer value, so a value of 0 lands in column 1,
				// next to the label column.
				GridRecords.Children.Add(CrearTexto(records.getRecord(Modo.Infinito, d).ToString(), 30), 1 + (int)d, 3);
				GridRecords.Children.Add(CrearTexto(records.getRecord(Modo.Cartas, d).ToString(), 30), 1 + (int)d, 4);
			}

			Button btnOkRecords = CrearBotonOk();
			btnOkRecords.Clicked += (a, b) => { Navigation.PopModalAsync(); };
			// Spans all four columns in the Auto row 5.
			GridRecords.Children.Add(btnOkRecords, 0, 4, 5, 6);

			Content = GridRecords;
		}

		/// <summary>
		/// An OK button like SettingsPage's, with the same darkerButton style.
		/// </summary>
		internal static Button CrearBotonOk() {
			// A new Style is built on each call. The button's own FontSize of 40 is a local value,
			// so it overrides the style's 20.
			Style darkerButton = new Style(typeof(Button));
			darkerButton.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#8B0000") });
			darkerButton.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
			darkerButton.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 1 });
			darkerButton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 20d });
			return new Button { Text = "OK", FontSize = 40, Style = darkerButton };
		}

		/// <summary>
		/// Every grid text uses this: centred both ways, bold and white, with only the size
		/// varying.
		/// </summary>
		private static Label CrearTexto(string texto, double tamanoLetra) {
			return new Label {
				Text = texto,
				FontSize = tamanoLetra,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.White
			};
		}
	}
}
