/*
 * Builds the settings page in code, with no XAML. It creates the button styles, then a five-row,
 * three-column grid: banner and title in row 0, game modes in row 1, difficulty in row 2, a
 * horizontally scrolling theme strip in row 3 and the OK button in row 4. Each option stacks one
 * or more images in a single cell and lays a transparent button over them.
 */
using Xamarin.Forms;
using XFappPrueba.Idiomas;


namespace XFappPrueba {
	public partial class SettingsPage : ContentPage {

		private Grid GridSettings;
		private Image imgBanner;
		private Label lblTitConfiguracion;
		private Image imgModoArcade1;
		private Image imgModoArcade2;
		private Button btnModoArcade;
		private Image imgModoInfinito1;
		private Image imgModoInfinito2;
		private Button btnModoInfinito;
		private Image imgModoCartas1;
		private Image imgModoCartas2;
		private Image imgModoCartas3;
		private Button btnModoCartas;
		private Image imgModoFacil1;
		private Image imgModoFacil2;
		private Button btnModoFacil;
		private Image imgModoNormal1;
		private Image imgModoNormal2;
		private Button btnModoNormal;
		private Image imgModoDificil1;
		private Image imgModoDificil2;
		private Image imgModoDificil3;
		private Button btnModoDificil;
		private Grid GridTemas;
		private Image imgTemaFlores;
		private Button btnTemaFlores;
		private Image imgTemaFrutas;
		/// <summary>
		/// Sits in the fruit theme's column 4, over imgTemaFrutas.
		/// </summary>
		private Image imgActivo;
		private Button btnTemaFrutas;
		private Image imgTemaHuerta;
		private Button btnTemaHuerta;
		private Image imgTemaBebes;
		private Button btnTemaBebes;
		private Image imgTemaNow;
		private Button btnTemaNow;
		private Image imgTemaTres;
		private Button btnTemaTres;
		private Button btnOkSettings;

		/// <summary>
		/// Children added later to the same cell are drawn above earlier ones, so each button is
		/// added after its images to sit on top and take the taps.
		/// </summary>
		private void InitializeComponent() {
			Style transButton = CrearEstiloBoton(Color.Transparent, 30);
			Style okButton = CrearEstiloBoton(Color.Green, 22);
			Style darkerButton = new Style(typeof(Button));
			darkerButton.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#8B0000") });
			darkerButton.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
			darkerButton.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 1 });
			darkerButton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 20d });

			Resources = new ResourceDictionary();
			Resources.Add("transButton", transButton);
			Resources.Add("okButton", okButton);
			Resources.Add("darkerButton", darkerButton);

			BackgroundImage = "fondo.JPG";

			GridSettings = new Grid { ColumnSpacing = 3, RowSpacing = 0 };
			GridSettings.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			GridSettings.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			GridSettings.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			GridSettings.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			GridSettings.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			GridSettings.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			GridSettings.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			GridSettings.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			imgBanner = new Image { Source = "tituloFrutas.jpg", IsVisible = true, Aspect = Aspect.AspectFill };
			GridSettings.Children.Add(imgBanner, 0, 3, 0, 1);

			lblTitConfiguracion = new Label {
				Text = Textos.Menu_Principal_Configuracion,
				FontSize = 50,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.White
			};
			GridSettings.Children.Add(lblTitConfiguracion, 0, 3, 0, 1);

			// Game modes
			imgModoArcade1 = AgregarImagen(GridSettings, "arcade_blue_half.png", false, 1, 0);
			imgModoArcade2 = AgregarImagen(GridSettings, "arcade_green_half.png", true, 1, 0);
			btnModoArcade = AgregarBoton(GridSettings, Textos.Modo_Arcade, transButton, 1, 0);

			imgModoInfinito1 = AgregarImagen(GridSettings, "arcade_blue_half.png", true, 1, 1);
			imgModoInfinito2 = AgregarImagen(GridSettings, "arcade_green_half.png", false, 1, 1);
			btnModoInfinito = AgregarBoton(GridSettings, Textos.Modo_Infinito, transButton, 1, 1);

			imgModoCartas1 = AgregarImagen(GridSettings, "arcade_blue_half.png", true, 1, 2);
			imgModoCartas2 = AgregarImagen(GridSettings, "arcade_green_half.png", false, 1, 2);
			imgModoCartas3 = AgregarImagen(GridSettings, "arcade_red_half.png", false, 1, 2);
			btnModoCartas = AgregarBoton(GridSettings, Textos.Modo_Cartas, transButton, 1, 2);

			// Difficulty
			imgModoFacil1 = AgregarImagen(GridSettings, "arcade_blue_half.png", true, 2, 0);
			imgModoFacil2 = AgregarImagen(GridSettings, "arcade_green_half.png", false, 2, 0);
			btnModoFacil = AgregarBoton(GridSettings, Textos.Dificultad_Facil, transButton, 2, 0);

			imgModoNormal1 = AgregarImagen(GridSettings, "arcade_blue_half.png", false, 2, 1);
			imgModoNormal2 = AgregarImagen(GridSettings, "arcade_green_half.png", true, 2, 1);
			btnModoNormal = AgregarBoton(GridSettings, Textos.Dificultad_Normal, transButton, 2, 1);

			imgModoDificil1 = AgregarImagen(GridSettings, "arcade_blue_half.png", true, 2, 2);
			imgModoDificil2 = AgregarImagen(GridSettings, "arcade_green_half.png", false, 2, 2);
			imgModoDificil3 = AgregarImagen(GridSettings, "arcade_pink_half.png", false, 2, 2);
			btnModoDificil = AgregarBoton(GridSettings, Textos.Dificultad_Dificil, transButton, 2, 2);

			// Themes
			ScrollView scrollTemas = new ScrollView { Orientation = ScrollOrientation.Horizontal };
			GridTemas = new Grid { ColumnSpacing = 0 };
			GridTemas.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			for (int columna = 0; columna < 6; columna++) {
				GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			}

			imgTemaFlores = AgregarImagen(GridTemas, "flor10.png", true, 0, 3);
			btnTemaFlores = AgregarBoton(GridTemas, "", transButton, 0, 3);

			imgTemaFrutas = AgregarImagen(GridTemas, "fruta01.jpg", true, 0, 4);
			imgActivo = AgregarImagen(GridTemas, "circleSelect.png", true, 0, 4);
			btnTemaFrutas = AgregarBoton(GridTemas, "", transButton, 0, 4);

			imgTemaHuerta = AgregarImagen(GridTemas, "huerta01.jpg", true, 0, 5);
			btnTemaHuerta = AgregarBoton(GridTemas, "", transButton, 0, 5);

			imgTemaBebes = AgregarImagen(GridTemas, "bebe98.jpg", true, 0, 0);
			btnTemaBebes = AgregarBoton(GridTemas, "", transButton, 0, 0);

			imgTemaNow = AgregarImagen(GridTemas, "now98.jpg", true, 0, 1);
			btnTemaNow = AgregarBoton(GridTemas, "", transButton, 0, 1);

			imgTemaTres = AgregarImagen(GridTemas, "tres98.jpg", true, 0, 2);
			btnTemaTres = AgregarBoton(GridTemas, "", transButton, 0, 2);

			scrollTemas.Content = GridTemas;
			GridSettings.Children.Add(scrollTemas, 0, 3, 3, 4);

			btnOkSettings = new Button { Text = "OK", FontSize = 40, Style = darkerButton };
			GridSettings.Children.Add(btnOkSettings, 0, 3, 4, 5);

			Content = GridSettings;
		}

		/// <summary>
		/// Builds a button style with white bold text and border radius 1, varying only background
		/// and font size.
		/// </summary>
		private static Style CrearEstiloBoton(Color fondo, double tamanoLetra) {
			Style estilo = new Style(typeof(Button));
			estilo.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = fondo });
			estilo.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
			estilo.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 1 });
			estilo.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = tamanoLetra });
			estilo.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
			return estilo;
		}

		/// <summary>
		/// Takes row before column, but Grid.Children.Add takes column first, so the arguments are
		/// swapped on the call.
		/// </summary>
		private static Image AgregarImagen(Grid grid, string origen, bool visible, int fila, int columna) {
			Image imagen = new Image { Source = origen, IsVisible = visible };
			grid.Children.Add(imagen, columna, fila);
			return imagen;
		}

		private static Button AgregarBoton(Grid grid, string texto, Style estilo, int fila, int columna) {
			Button boton = new Button { Text = texto, Style = estilo };
			grid.Children.Add(boton, columna, fila);
			return boton;
		}
	}
}
