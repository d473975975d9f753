/*
 * Runs a timed picture game on a 3-by-4 grid: each phase shows the cell pictures, then covers the
 * playable ones with buttons, and the player uncovers cells two at a time while a countdown runs,
 * with imagenes.pulsadasOk judging each pair. A single integer, estado, drives the flow: the start
 * and visto buttons both go through BtnSumar_Clicked, NuevaFase deals a phase, MostrarBotones
 * covers the pictures, the shared grid-button handler records picks and ComprobarPulsados scores
 * each pair. Winning a phase schedules the next NuevaFase, while too many misses or the
 * countdown's end shows an OK button that returns to the menu through InicializarPartida. Scores
 * go into the stored records row through Puntuacion, and OnSizeAllocated rebuilds the nested grids
 * whenever the orientation flips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;

namespace XFappPrueba
{
	public partial class HomePage : ContentPage
	{
		//Constantes UI
		const int BANNER_HEIGHT = 50;
		/// <summary>
		/// Row heights and minimums in layout units, read by CalcularAlturas and the portrait
		/// branch of OnSizeAllocated.
		/// </summary>
		const int MARGEN_BANNER = 18;
		const int ALTO_MARCADOR = 200;
		const int MINIMO_ALTURA_BOTON = 70;
		const int MINIMO_ALTO_MARCADOR = 100;

		AdBanner adBanner = new AdBanner();
		/// <summary>
		/// From this phase on, the value passed to imagenes.mezclar grows by one per phase: below
		/// it the call gets 6, and at phase 30 it gets 30 - 28 + 6 = 8.
		/// </summary>
		const int FASE_INI_MAS_DE_SEIS = 28; 
		/// <summary>
		/// Delay before NuevaFase after a won phase: 400 ms normally, or the 1.99 s below in
		/// Infinito mode when an achievement popup is shown, which leaves room for the roughly 1.35
		/// s MostrarLogroAsync animation.
		/// </summary>
		TimeSpan TIEMPO_FASE_COMPLETADA = new TimeSpan(0, 0, 0,0,400);
		TimeSpan TIEMPO_FASE_COMPLETADA_SIN_F = new TimeSpan(0, 0, 0, 1, 990);
		private const int NUM_FILAS = 3;
		private const int NUM_COLUMNAS = 4;
		private const bool BOTON_CON_IMAGEN = true;

		/// <summary>
		/// Last size given to OnSizeAllocated; CalcularAlturas and the popup width read these.
		/// </summary>
		private double width = 0;
		private double height = 0;
		private double botonWidth = 0;
		/// <summary>
		/// Null until the first OnSizeAllocated, so that first call always builds a layout; after
		/// that the page is rebuilt only when the orientation actually changes.
		/// </summary>
		private bool? estaVertical = null;

		//Controles de UI----------------------------------------------
		Label lPuntuacion1 = new Label();
		Label lPuntuacion2 = new Label();
		Label lPuntuacion3 = new Label();
		Label lPuntuacion4 = new Label();

		Button boton_ok                  = new Button();
		Button boton_newGame             = new Button();
		Button boton_settings            = new Button();
		Button boton_records             = new Button();
		public Button boton_Log           = new Button();
		Image img_Log;

		/// <summary>
		/// Both arrays use index k = row * NUM_COLUMNAS + column; each cell is a cover image with a
		/// button placed over it at grid column k % 4, row 1 + k / 4.
		/// </summary>
		Button[] botonera=new Button[NUM_COLUMNAS * NUM_FILAS];
		Image[] botoneraImg = new Image[NUM_COLUMNAS * NUM_FILAS];

		//------------------------------------------------------------
		Partida partida;
		/// <summary>
		/// Phase countdown; it is replaced by each NuevaFase and stopped on completion, on time out
		/// or on too many misses.
		/// </summary>
		Segundero devTimResolucion;
		/// <summary>
		/// One-shot timer that covers a missed pair again after 1 s; it is stopped early if the
		/// player taps another cell.
		/// </summary>
		DeviceTimer devTimOcultarFallo;
		/// <summary>
		/// Ends the viewing period by calling MostrarBotones; a non-null value is also what lets
		/// BtnSumar_Clicked treat a tap in state 1 as visto.
		/// </summary>
		DeviceTimer devTimMostrarBotones;

		Settings settings;
		public Imagenes imagenes;
		Records records;
		/// <summary>
		/// One entry per finished phase, added in NuevaFase and handed to LogScrollPage.
		/// </summary>
		List<FaseResuelta> fasesResueltas = new List<FaseResuelta>();

		/// <summary>
		/// aciertos counts successful pair checks and fallos misses in the current phase; fase is
		/// copied from partidaEnCurso; ultimaPuntuacion is the last score computed by Puntuacion.
		/// </summary>
		int aciertos,
			fase,
			fallos,
			ultimaPuntuacion;

		/// <summary>
		/// Best score for the current mode and difficulty, shown on the menu.
		/// </summary>
		int record;

		PartidaEnCurso partidaEnCurso;

		/// <summary>
		/// Game state read by every handler: 0 menu shown, 1 pictures on view, 2 waiting for a
		/// first pick, 3 waiting for a second pick, 4 checking a pair, 5 a missed pair still
		/// uncovered, 6 phase over while a timer or OK button is pending.
		/// </summary>
		int estado = 0;

		public bool modoDesarrollo = false;
		public bool modoPuntuacionCompleta = false;


		//SOUNDS----------
		ISimpleAudioPlayer playerSeleccion = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerFallo = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerTimeOverDeepVoice = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerFaseVisto = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerLevelUp = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerDemasiadosFallos = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		/// <summary>
		/// Nine players filled in the constructor; index r holds number0(r+1)f.wav, so a visto
		/// streak of 3 in SonidoRacha plays number04f.wav.
		/// </summary>
		List<ISimpleAudioPlayer> playerNumber= new List<ISimpleAudioPlayer>();
		ISimpleAudioPlayer playerFemaleVoice01Great = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerFemaleVoice02Wonderful = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerFemaleVoice03Excellent = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		ISimpleAudioPlayer playerFemaleVoice04Awesome = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();

		/// <summary>
		/// Style for the end-of-game OK button built by mostrarBoton.
		/// </summary>
		Style darkerButton = new Style(typeof(Button))
		{
			Setters = {
				new Setter{ Property=Xamarin.Forms.Button.BackgroundColorProperty, Value = Color.FromRgb(139,0,0)},
				new Setter{ Property=Xamarin.Forms.Button.TextColorProperty, Value = Color.FromRgb(245,245,220)},//Beige	#F5F5DC
				new Setter{ Property=Xamarin.Forms.Button.BorderRadiusProperty, Value = 0},
                new Setter{ Property=Xamarin.Forms.Button.FontSizeProperty, Value = 20},
			},
		};

		//CONSTRUCTOR
		public HomePage()
		{
			// Sound effects are loaded once here and replayed throughout the page.
			playerDemasiadosFallos.Load("DemasiadosFallos03.mp3");
			playerFaseVisto.Load("Acumulado02.mp3");
			playerLevelUp.Load("Acumulado01.mp3");
			// i runs from 1 to 9, so the list ends with nine entries.
			for (int i = 1; i < 10; i++)
			{
				playerNumber.Add(CrossSimpleAudioPlayer.CreateSimpleAudioPlayer());
				playerNumber[i - 1].Load("number0" + i.ToString() + "f.wav");
			}
			playerFemaleVoice01Great.Load("FemaleVoice01Great.wav");
			playerFemaleVoice02Wonderful.Load("FemaleVoice02Wonderful.wav");
			playerFemaleVoice03Excellent.Load("FemaleVoice03Excellent.wav");
			playerFemaleVoice04Awesome.Load("FemaleVoice04Awesome.wav");
			playerSeleccion.Load("CameraShutter02.mp3");
			playerFallo.Load("ErrorMicroDrum04.mp3");
			playerTimeOverDeepVoice.Load("TimeOver02DeepVoice.mp3");

			// Must run first: Inicializaciones uses the XAML-named controls, and the loops
			// below need the imagenes it creates.
			InitializeComponent();
			Inicializaciones();

			// Cover images, one per cell; in portrait OnSizeAllocated later replaces the 20-unit
			// margin.
			for (int f = 0; f < NUM_FILAS; f++)
			{
				for (int c = 0; c < NUM_COLUMNAS; c++)
				{
					Image imagen = new Image { Source = imagenes.imagenBoton };
					imagen.Margin = new Thickness(20, 20, 20, 20);
					botoneraImg[f * NUM_COLUMNAS + c] = imagen;
				}
			}

			for (int f = 0; f < NUM_FILAS; f++)
			{
				for (int c = 0; c < NUM_COLUMNAS; c++)
				{
					var img = imagenes.getImagen(f * NUM_COLUMNAS + c);
					// ClassId stores the cell index as text so the shared handler can recover
					// which cell was tapped.
					Button b = new Button
					{
						ClassId = (f * NUM_COLUMNAS + c).ToString(),
						BackgroundColor = Color.FromRgba(245, 245, 220, 125),
						BorderWidth = 0,
						BorderRadius = 1,
					};
					// The three checks run in order on one tap: a second pick moves estado from 3
					// to 4, and the last check then scores the pair at once, while a first pick
					// moves it from 2 to 3. In state 5 the tap first covers the missed pair again,
					// then uncovers this cell as a new first pick. Taps in states 0, 1 and 6 do
					// nothing.
					b.Clicked += (a, b2) =>
					{
						if (estado == 2 || estado == 3)
						{
							estado++;
							// Uncovering removes both the button and the cover image, then adds
							// the cell's picture at the same place, e.g. cell 7 goes to column 3,
							// row 2.
							this.Cuadricula.Children.Remove(b);
							int fc = int.Parse(b.ClassId);
							this.Cuadricula.Children.Remove(botoneraImg[fc]);
							// After the increment, 3 means this was the first pick and 4 the
							// second.
							if (estado == 3) { imagenes.Pulsar1(fc, b); }
							else { imagenes.Pulsar2(fc, b); }
							this.Cuadricula.Children.Add(imagenes.getImagen(fc), fc % NUM_COLUMNAS, 1 + fc / NUM_COLUMNAS);
						}
						if (estado == 5)
						{
							// Stopping the timer keeps OcultarFallo from covering the same pair
							// again later.
							devTimOcultarFallo.Stop();
							OcultarFalloEfec();
							this.Cuadricula.Children.Remove(b);
							int fc = int.Parse(b.ClassId);
							this.Cuadricula.Children.Remove(botoneraImg[fc]);
							imagenes.Pulsar1(fc, b);
							this.Cuadricula.Children.Add(imagenes.getImagen(fc), fc % NUM_COLUMNAS, 1 + fc / NUM_COLUMNAS);
							estado = 3;
						}
						if (estado == 4)
						{
							ComprobarPulsados();
						}
					};
					botonera[f * NUM_COLUMNAS + c] = b;
				}
			}
			// The page starts on the menu view with scores and buttons.
			mostrarInfo();
		}//CONSTRUCTOR

		/// <summary>
		/// Sets up default settings, the game objects, the records row and the menu buttons with
		/// their handlers.
		/// </summary>
		private void Inicializaciones()
		{
			adBanner.Size = AdBanner.Sizes.Standardbanner;
			settings = new Settings(Modo.Arcade, Dificultad.Normal, Tema.Frutas, Destinatario.PublicoGeneral);
			if (settings.destinatario == Destinatario.PublicoGeneral) { imgConcentrores.Source = "CONCENTRORESfrutas.jpg"; }
			settings.paginaLlamadora = this;
			partida = new Partida(settings);
			partidaEnCurso = new PartidaEnCurso(settings);
			imagenes = new Imagenes(
					settings,
					NUM_FILAS,
					NUM_COLUMNAS
				);

			var todosRecords = App.DAUtil.GetAllRecords();
			// With no stored records, a default row is saved and read back, so todosRecords[0] always
			// exists afterwards and is the only row used.
			if (todosRecords.Count == 0) { App.DAUtil.SaveRecords(new Records()); }
			todosRecords = App.DAUtil.GetAllRecords();
			records = todosRecords[0];
			// Record for the default mode and difficulty; llamarMostrarVidas and Puntuacion
			// refresh it later.
			record = records.getRecord(settings.modo, settings.dificultad);

			lPuntuacion1.HorizontalTextAlignment = TextAlignment.Center;
			lPuntuacion1.VerticalTextAlignment = TextAlignment.Center;
			lPuntuacion2.HorizontalTextAlignment = TextAlignment.Center;
			lPuntuacion2.VerticalTextAlignment = TextAlignment.Center;
			lPuntuacion3.HorizontalTextAlignment = TextAlignment.Center;
			lPuntuacion3.VerticalTextAlignment = TextAlignment.Center;
			lPuntuacion4.HorizontalTextAlignment = TextAlignment.Center;
			lPuntuacion4.VerticalTextAlignment = TextAlignment.Center;

			Style marcadorLabel = new Style(typeof(Label))
			{
				Setters = {
							new Setter{ Property=Label.BackgroundColorProperty, Value = Color.FromHex("#E8AD00") },
							new Setter{ Property=Label.TextColorProperty, Value = Color.White},
							new Setter{ Property=Label.FontSizeProperty, Value = 34},
							new Setter{ Property=Label.MarginProperty, Value = new Thickness(4,4,4,4)},
						},
			};
			Style botonDoble = new Style(typeof(Button))
			{
				Setters = {
							new Setter{ Property=Button.BackgroundColorProperty, Value = Color.FromRgb(139,0,0)},
							new Setter{ Property=Button.BorderWidthProperty, Value = 2f},
							new Setter{ Property=Button.BorderRadiusProperty, Value = 2f},
							new Setter{ Property=Button.TextColorProperty, Value = Color.White},
							new Setter{ Property=Button.FontSizeProperty, Value = 34}
						},
			};
			lPuntuacion1.Style = marcadorLabel;
			lPuntuacion2.Style = marcadorLabel;
			lPuntuacion3.Style = marcadorLabel;
			lPuntuacion4.Style = marcadorLabel;


			// These replace the buttons created by the field initializers, so handlers must be
			// attached after this point.
			boton_newGame = new Button { Text = Idiomas.Textos.Menu_Principal_Nueva_Partida, IsEnabled = true, Style = botonDoble };
			boton_settings = new Button { Text = Idiomas.Textos.Menu_Principal_Configuracion, IsEnabled = true, Style = botonDoble };
			boton_records = new Button { Text = Idiomas.Textos.Menu_Principal_Records, IsEnabled = true, Style = botonDoble };
			boton_Log = new Button { BackgroundColor = Color.Transparent };
			img_Log = imagenes.img_tools;


			// New game and visto both go into BtnSumar_Clicked, which decides by estado whether
			// the tap starts a game or ends the viewing time.
			boton_newGame.Clicked += (a, b) =>
			{
				BtnSumar_Clicked(null, null);
			};
			boton_records.Clicked += Boton_records_Clicked;
			// Disabled until llamarMostrarVidas or mostrarInfo enables it again, so repeated taps
			// do not push several settings pages.
			boton_settings.Clicked += (a, b) =>
			{
				boton_settings.IsEnabled = false;
				settings.paginaLlamadora = this;
				Navigation.PushModalAsync(new SettingsPage(settings),false); 
			};
			// Outside development mode the log button removes itself on tap instead of opening the
			// log.
			boton_Log.Clicked += (a, b) =>
			{
				if (!modoDesarrollo) { Cuadricula.Children.Remove(boton_Log); return; }
				boton_Log.IsEnabled = false;
				pulsarBotonLogAsync();
			};
			btnVisto.Clicked += (a, b) =>
			{
				BtnSumar_Clicked(null, null);
			};
		}

		/// <summary>
		/// Opens the records page for the current audience setting.
		/// </summary>
		private void Boton_records_Clicked(object sender, EventArgs e)
		{
			playerSeleccion.Play();
			Navigation.PushModalAsync(new RecordsPage(records, settings.destinatario),false);
		}

		/// <summary>
		/// Refreshes the log button: it is always taken off the grid and put back at column 0, row
		/// 1 only in development mode.
		/// </summary>
		public void quitarBotonLog() {
			Cuadricula.Children.Remove(boton_Log);
			Cuadricula.Children.Remove(img_Log);
			if (modoDesarrollo)
			{
				Cuadricula.Children.Add(boton_Log, 0, 1);
				Cuadricula.Children.Add(img_Log, 0, 1);
				img_Log.Scale = 1.3;
			}
		}

		/// <summary>
		/// Shows a popup with fixed sample values 12, 7 and 15, then opens the phase log; the popup
		/// width is the full page width in portrait and half of it otherwise.
		/// </summary>
		public async void pulsarBotonLogAsync()
		{
			await imagenes.mostrarPopup(12, 7, 15, BotonMarcador, btnSumar, (estaVertical == true) ? width : (width / 2));
			Navigation.PushModalAsync(new LogScrollPage(fasesResueltas,this));
		}

		/// <summary>
		/// Re-enables the menu's settings button, reloads the record for the current mode and
		/// difficulty and shows a placeholder in place of the score.
		/// </summary>
		public void llamarMostrarVidas()
		{
			boton_settings.IsEnabled = true;
			record = records.getRecord(settings.modo, settings.dificultad);
			lPuntuacion1.Text = "- -";
			lPuntuacion2.Text = Idiomas.Textos.Record + "\r\n" + record;
			imagenes.mostrarVidas(Marcador, 0, settings);
		}

		//Botón general
		private void mostrarBoton(string mensaje)
		{
			// A new button is made on each call; its click handler is attached only after 800 ms
			// through a one-shot timer (returning false stops it), so a tap in that window does
			// nothing. It sits at column 1, row 2, spanning two columns.
			boton_ok = new Button { Text = mensaje, IsEnabled = true, Style=darkerButton };
			Device.StartTimer(new TimeSpan(0, 0, 0, 0, 800), () =>
			{
				boton_ok.Clicked += (a, b) => { InicializarPartida(); };
				return false;
			});
			Cuadricula.Children.Add(boton_ok, 1, 2);
			Grid.SetColumnSpan(boton_ok, 2);
		}

		/// <summary>
		/// Scores the two picks held by imagenes. A hit adds to aciertos, and the phase ends once
		/// aciertos reaches half the cell count, e.g. 12 cells end after the 6th hit. A miss adds
		/// to fallos and either ends the game or leaves the pair visible in state 5.
		/// </summary>
		private void ComprobarPulsados()
		{
			if (imagenes.pulsadasOk())
			{
				aciertos++;
				playerSeleccion.Play();
				// Integer division: an odd cell count such as 9 ends the phase after 4 hits.
				if (aciertos < partida.getNumCeldas(fase) / 2)
				{
					estado = 2;
				}
				else
				{
					playerSeleccion.Play();
					devTimResolucion.Stop();
					// The elapsed count and the speed rating derived from it drive the fast
					// achievement below, given for a rating above 4.
					partidaEnCurso.decsResEfec = devTimResolucion.getDecsTranscurridas();
					partidaEnCurso.rapidezActual = partida.increOdecrePorRapidez(partidaEnCurso.decsResEfec,fase);

					// Infinito mode picks one popup from three flags, no misses (perfect), a
					// rating above 4 (fast) and a visto press, using a combined popup when several
					// hold; other modes only play a chime.
					if (settings.modo == Modo.Infinito)
					{
						if (partidaEnCurso.fallos == 0)
						{
							if (partidaEnCurso.rapidezActual > 4)
							{
								if (partidaEnCurso.visto) { MostrarPerfectAndFastAndVisto(); }
								else { MostrarPerfectAndFast(); }
							}
							else
							{
								if (partidaEnCurso.visto) { MostrarPerfectAndVisto(); }
								else { MostrarPerfect(); }
							}
						}
						else
						{
							if (partidaEnCurso.rapidezActual > 4)
							{
								if (partidaEnCurso.visto) { MostrarFastAndVisto(); }
								else { MostrarFast(); }
							}
							else
							{
								if (partidaEnCurso.visto) { MostrarVisto(); }
							}

						}
						// Each streak passed is 0 when its flag is false, else the stored streak
						// plus one, e.g. a visto streak of 2 gives 3.
						MostrarPlusVistoAsync((partidaEnCurso.visto) ? (1 + partidaEnCurso.rachaPulsadoVisto) : 0, (partidaEnCurso.fallos==0)?(1 + partidaEnCurso.rachaFasesSinFallo) : 0, partida.getRapidezActual(fase));
					}
					else
					{
						playerFaseVisto.Play();
					}
					imagenes.mostrarVidas(Marcador, 0, settings);
					barra2PrgLbl.IsVisible = false;
					barra1PrgLbl.IsVisible = false;
					// State 6 ignores grid taps until the delayed NuevaFase runs.
					estado = 6;

					if (settings.modo == Modo.Infinito)
					{
						// Any popup shown above gets the longer delay so its animation can finish
						// before NuevaFase clears the grid.
						if (partidaEnCurso.fallos == 0 || partidaEnCurso.rapidezActual > 4 || partidaEnCurso.visto)
						{
							Device.StartTimer(TIEMPO_FASE_COMPLETADA_SIN_F, () =>{NuevaFase();return false;});
						}
						else
						{
							Device.StartTimer(TIEMPO_FASE_COMPLETADA, () =>{NuevaFase();return false;});
						}
					}
					else
					{
						Device.StartTimer(TIEMPO_FASE_COMPLETADA, () =>{NuevaFase();return false;});
					}
				}
			}
			else
			{
				fallos++;
				playerFallo.Play();
				partidaEnCurso.fallos++;
				// Lives shown are the maximum misses minus the misses so far; with a maximum of 3,
				// the third miss shows 0 and only the fourth exceeds the limit and ends the game.
				imagenes.mostrarVidas(Marcador, partida.getMaxFallos(fase) - fallos, settings);
				if (fallos > partida.getMaxFallos(fase))
				{
					devTimResolucion.Stop();
					estado = 6;
					// Puntuacion also passes the score to the records, so the final score is
					// stored here.
					btnSumar.Text = Puntuacion().ToString();
					imagenes.mostrarVidas(Marcador, 0, settings);
					barra1PrgLbl.IsVisible = false;
					barra2PrgLbl.IsVisible = false;
					mostrarBoton(Idiomas.Textos.Mensaje_Demasiados_Fallos + "\r\n< OK >");
					playerDemasiadosFallos.Play();
				}
				else
				{
					// The wrong pair stays visible for 1 s before devTimOcultarFallo calls
					// OcultarFallo.
					estado = 5;
					devTimOcultarFallo = new DeviceTimer(OcultarFallo, new TimeSpan(0, 0, 1), false, true);
				}
			}
		}

		/// <summary>
		/// Timer callback after a miss: covers the pair again and ends in state 2, waiting for a
		/// first pick.
		/// </summary>
		private void OcultarFallo()
		{
			estado = 4;
			OcultarFalloEfec();
			estado = 2;
		}

		/// <summary>
		/// Undoes the uncovering of both picks: removes their pictures and adds the cover image and
		/// then the button at each cell, the button last so it lies on top and takes taps.
		/// </summary>
		private void OcultarFalloEfec()
		{
			int pulsada1 = imagenes.getPulsada1();
			int pulsada2 = imagenes.getPulsada2();
			this.Cuadricula.Children.Remove(imagenes.getImagen(pulsada1));
			this.Cuadricula.Children.Remove(imagenes.getImagen(pulsada2));
			this.Cuadricula.Children.Add(botoneraImg[pulsada1], pulsada1 % NUM_COLUMNAS, 1 + pulsada1 / NUM_COLUMNAS);
			this.Cuadricula.Children.Add(botonera[pulsada1], pulsada1 % NUM_COLUMNAS, 1 + pulsada1 / NUM_COLUMNAS);
			this.Cuadricula.Children.Add(botoneraImg[pulsada2], pulsada2 % NUM_COLUMNAS, 1 + pulsada2 / NUM_COLUMNAS);
			this.Cuadricula.Children.Add(botonera[pulsada2], pulsada2 % NUM_COLUMNAS, 1 + pulsada2 / NUM_COLUMNAS);
		}

		/**
		* Almacena si se supera usando un parámetro de los settings.
		*/
		private int Puntuacion()
		{
			// For example, phase 3 with 2 hits gives 200 + 20 = 220; in Infinito mode the running
			// score from partidaEnCurso replaces it.
			int puntuacion = (fase - 1) * 100 + aciertos * 10;
			if (settings.modo == Modo.Infinito) { puntuacion = partidaEnCurso.puntuacionModoInf; }
			// setRecord gets every score; the row is written back and the record is read again
			// from storage, so the menu shows the value that was kept.
			records.setRecord(puntuacion, settings.modo, settings.dificultad);
			App.DAUtil.EditRecords(records);
			ultimaPuntuacion = puntuacion;

			var todosRecords = App.DAUtil.GetAllRecords();
			record = todosRecords[0].getRecord(settings.modo, settings.dificultad);
			return puntuacion;
		}

		/// <summary>
		/// Resets counters and game objects and goes back to the menu view in state 0; the OK
		/// button shown after a lost game calls it.
		/// </summary>
		void InicializarPartida()
		{
			aciertos = 0;
			fase = 0;
			fallos = 0;
			partida.msIncrementoVis = 0;
			partida.Inicializar();
			Vaciar();
			mostrarInfo();

			partidaEnCurso.Inicializar(settings);
			// Random().Next(10) gives 0 to 9, so the values 2 to 9 show an interstitial ad, about
			// 8 times in 10.
			if (new Random().Next(10) > 1) { DependencyService.Get<IAdInterstitial>().ShowAd(); }

			btnSumar.Text = "INICIAR PARTIDA";

			if (modoDesarrollo)
			{
				Cuadricula.Children.Add(img_Log, 0, 1);
				img_Log.Scale = 1.3;
				Cuadricula.Children.Add(boton_Log, 0, 1);
			}

			estado = 0;
		}

		//Pone los controles iniciales.
		private void mostrarInfo()
		{
			// Starts from an empty grid so the menu controls are never added twice.
			Vaciar();
			
			lPuntuacion1.Text = Idiomas.Textos.Puntuacion + "\r\n" + ultimaPuntuacion;
			lPuntuacion2.Text = Idiomas.Textos.Record + "\r\n" + record;

			Cuadricula.Children.Add(lPuntuacion1, 0, 1);
			Cuadricula.Children.Add(lPuntuacion2, 2, 1);
			Grid.SetColumnSpan(lPuntuacion1, 2);
			Grid.SetColumnSpan(lPuntuacion2, 2);
			imagenes.mostrarVidas(Marcador, 0, settings);
			barra1PrgLbl.IsVisible = false;
			barra2PrgLbl.IsVisible = false;


			estado = 0;
			// In portrait the menu uses four equal rows, 1 to 4, of the grid height; in landscape
			// only the header row of GridMarco is set to zero.
			if (estaVertical == true) {
				double Altura_Banner, Altura_Marcador, Altura_Cuadricula, Altura_Boton, Ancho_General;
				CalcularAlturas(out Altura_Banner, out Altura_Marcador, out Altura_Cuadricula, out Altura_Boton, out Ancho_General);

				GridMarco.RowDefinitions.ElementAt(2).Height = new GridLength(Altura_Marcador);
				GridMarco.RowDefinitions.ElementAt(3).Height = new GridLength(Altura_Cuadricula);
				GridMarco.RowDefinitions.ElementAt(4).Height = new GridLength(Altura_Boton);
				GridMarco.ColumnDefinitions.ElementAt(1).Width = new GridLength(Ancho_General);
				for (int i = 1; i <= NUM_FILAS + 1; i++) { Cuadricula.RowDefinitions.ElementAt(i).Height = new GridLength(Altura_Cuadricula / (NUM_FILAS + 1)); }
			}
			if (estaVertical == false)
			{
				GridMarco.RowDefinitions.ElementAt(2).Height = new GridLength(0d);
			}

			// Menu buttons span all four columns, and each icon image goes into column 0 of its
			// button's row.
			Cuadricula.Children.Add(boton_records, 0, 2);
			Grid.SetColumnSpan(boton_records, 4);
			Cuadricula.Children.Add(boton_newGame, 0, 3);
			Grid.SetColumnSpan(boton_newGame, 4);
			Cuadricula.Children.Add(boton_settings, 0, 4);
			Grid.SetColumnSpan(boton_settings, 4);
			boton_settings.IsEnabled = true;
			BotonMarcador.Children.Add(imgConcentrores, 0, 0);
			Grid.SetColumnSpan(imgConcentrores, 3);

			var img_records = new Image { Source = "btn_records.png" };
			Cuadricula.Children.Add(img_records, 0, 2);

			if (modoDesarrollo)
			{
				Cuadricula.Children.Add(img_Log, 0, 1);
				img_Log.Scale = 1.3;
				Cuadricula.Children.Add(boton_Log, 0, 1);
			}

			var img_settings = new Image { Source = "btn_config.png" };
			Cuadricula.Children.Add(img_settings, 0, 4);
			var img_newGame = new Image { Source = "btn_nuevap.png" };
			Cuadricula.Children.Add(img_newGame, 0, 3);
		}

		#region TRATAMIENTO DE RECORDS
		/// <summary>
		/// Reads a score saved in the application properties and keeps it only if it beats the
		/// current record.
		/// </summary>
		public void recuperarRecord()
		{
			if (Application.Current.Properties.ContainsKey("record"))
			{
				int recordGuardado = Convert.ToInt32(Application.Current.Properties["record"]);
				if (recordGuardado > record)
				{
					record = recordGuardado;
				}
			}
		}

		/// <summary>
		/// Writes the current record into the application properties and saves them asynchronously.
		/// </summary>
		public async void grabarRecordAsync()
		{
			Application.Current.Properties["prueba"] = "Invitado";
			Application.Current.Properties["record"] = record;
			await Application.Current.SavePropertiesAsync();
		}
		#endregion

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Removing before adding keeps exactly one subscription when the page appears again,
			// e.g. after a modal page closes.
			btnSumar.Clicked -= BtnSumar_Clicked;
			btnSumar.Clicked += BtnSumar_Clicked;
		}

		/// <summary>
		/// Shared by btnSumar, btnVisto and the new-game button. In state 1 it ends the viewing
		/// period early as visto, in state 0 it lays out the play grid and deals the first phase,
		/// and in other states it only plays the click sound.
		/// </summary>
		private void BtnSumar_Clicked(object sender, EventArgs e)
		{
			playerSeleccion.Play();
			// The null check skips the visto path before any viewing timer exists, and the state 0
			// branch below is skipped because estado is by then 2.
			if (estado == 1 && devTimMostrarBotones != null)
			{
				desactivaBotonVisto();
				partidaEnCurso.Visto();
				devTimMostrarBotones.Stop();
				partidaEnCurso.decsVisEfec = devTimResolucion.getDecsTranscurridas();
				MostrarBotones();
				estado = 2;
			}
			if (estado == 0)
			{
				estado = 1;
				// During play the grid has three rows of Altura_Cuadricula / 3 and the fourth menu
				// row is zeroed; the button font is two thirds of the button height, or half of it
				// when the button is shorter than MINIMO_ALTURA_BOTON.
				if (estaVertical == true)
				{
					if (modoDesarrollo)
					{
						// Development mode switches the Frutas theme to Rubik when a game starts.
						if (settings.tema == Tema.Frutas) { settings.tema = Tema.Rubik; }
					}

					double Altura_Banner, Altura_Marcador, Altura_Cuadricula, Altura_Boton, Ancho_General;
					CalcularAlturas(out Altura_Banner, out Altura_Marcador, out Altura_Cuadricula, out Altura_Boton, out Ancho_General);

					GridMarco.RowDefinitions.ElementAt(2).Height = new GridLength(Altura_Marcador);
					GridMarco.RowDefinitions.ElementAt(3).Height = new GridLength(Altura_Cuadricula);
					GridMarco.RowDefinitions.ElementAt(4).Height = new GridLength(Altura_Boton);
					GridMarco.ColumnDefinitions.ElementAt(1).Width = new GridLength(Ancho_General);
					for (int i = 1; i < NUM_FILAS + 1; i++) { Cuadricula.RowDefinitions.ElementAt(i).Height = new GridLength(Altura_Cuadricula / NUM_FILAS); }
					Cuadricula.RowDefinitions.ElementAt(NUM_FILAS + 1).Height = new GridLength(0d);
					btnSumar.FontSize = btnSumar.Height / 1.5;
					if (btnSumar.Height < MINIMO_ALTURA_BOTON)
					{
						btnSumar.FontSize = btnSumar.Height / 2;
					}
				}
				if (estaVertical == false)
				{
					GridMarco.RowDefinitions.ElementAt(2).Height = new GridLength(0d);
				}
				NuevaFase();
			}
		}

		/// <summary>
		/// Deals a phase: resets hits and misses, advances partidaEnCurso and logs the phase just
		/// finished, updates the score shown, fills the grid with covers, shuffles, shows the
		/// pictures and starts a fresh countdown.
		/// </summary>
		private void NuevaFase()
		{
			estado = 1;
			aciertos = 0;
			activaBotonVisto();
			// Phase 0 means a new game, so partidaEnCurso is reset rather than advanced and
			// nothing is logged.
			if (fase == 0) { partidaEnCurso.Inicializar(settings); }
			else { partidaEnCurso.IncrementarFase(); fasesResueltas.Add(partidaEnCurso.getFaseResuelta()); }
			fase = partidaEnCurso.fase;

			// Caps the phase number used for lookups at 999.
			if (fase > 999) { fase = 999; }
			// The development view packs phase, viewing time, resolution seconds and score into
			// the button text with a smaller font; in both branches Puntuacion runs and passes the
			// score to the records.
			if (modoDesarrollo && modoPuntuacionCompleta)
			{
				btnSumar.FontSize = btnSumar.Height / 3;
				btnSumar.Text = "F" + fase.ToString() + " V:" + partida.getTotMsVIS(fase) / 100 + " R:" + partida.getSegsResolucion(fase) + " P:" + Puntuacion();
			}
			else
			{
				btnSumar.Text = Puntuacion().ToString();
			}

			Vaciar();
			for (int i = 1; i < NUM_FILAS + 1; i++)
			{
				for (int j = 0; j < NUM_COLUMNAS; j++)
				{
					Cuadricula.Children.Add(botoneraImg[(i - 1) * NUM_COLUMNAS + j], j, i);
					Cuadricula.Children.Add(botonera[(i - 1) * NUM_COLUMNAS + j], j, i);
				}
			}
			// The cell count for this phase is handed to imagenes before shuffling.
			imagenes.numIm = partida.getNumCeldas(fase);
			if (fase < FASE_INI_MAS_DE_SEIS)
			{
				imagenes.mezclar(6);
			}
			else
			{
				imagenes.mezclar(fase - FASE_INI_MAS_DE_SEIS + 6);
			}
			// MostrarImagenes clears the covers just added and shows the pictures until the
			// viewing timer fires.
			MostrarImagenes();
			fallos = 0;
			// The old countdown is stopped before it is replaced; the new Segundero reports its
			// end through TiempoAcabado and warnings through MostrarAvisoTiempo, and is given the
			// two progress labels.
			if (devTimResolucion != null) { devTimResolucion.Stop(); }

			devTimResolucion = new Segundero(
					TiempoAcabado,
					MostrarAvisoTiempo,
					null,
					barra1PrgLbl,
					barra2PrgLbl,
					partida.getSegsResolucion(fase)
				);
		}

		/// <summary>
		/// Countdown ran out: stops both timers, saves the score and shows the OK button, while
		/// state 6 blocks grid taps.
		/// </summary>
		private void TiempoAcabado()
		{
			playerTimeOverDeepVoice.Play();
			devTimResolucion.Stop();
			if (devTimOcultarFallo != null) { devTimOcultarFallo.Stop(); }
			estado = 6;
			btnSumar.Text = Puntuacion().ToString();
			imagenes.mostrarVidas(Marcador, 0, settings);
			barra2PrgLbl.IsVisible = false;
			barra1PrgLbl.IsVisible = false;
			mostrarBoton(Idiomas.Textos.Mensaje_Tiempo_Acabado + "\r\n< OK >");
		}

		/// <summary>
		/// Empties the play grid and takes the logo and both time warnings off the header; the
		/// Contains checks allow calls when the warnings were never added.
		/// </summary>
		private void Vaciar()
		{
			BotonMarcador.Children.Remove(imgConcentrores);
            while (this.Cuadricula.Children.Count > 0)
            { this.Cuadricula.Children.RemoveAt(0); }
			if (BotonMarcador.Children.Contains(imagenes.Tiempo2)) { BotonMarcador.Children.Remove(imagenes.Tiempo2); }
			if (BotonMarcador.Children.Contains(imagenes.Tiempo)) { BotonMarcador.Children.Remove(imagenes.Tiempo); }
			
		}

		/// <summary>
		/// Outside Cartas mode all twelve pictures stay visible for the phase's viewing time, given
		/// as seconds plus milliseconds, before MostrarBotones covers them; in Cartas mode they are
		/// covered at once.
		/// </summary>
		private void MostrarImagenes()
		{
			Vaciar();
			if (settings.modo != Modo.Cartas)
			{
				for (int i = 0; i < NUM_COLUMNAS * NUM_FILAS; i++)
				{
					this.Cuadricula.Children.Add(imagenes.getImagen(i), i % NUM_COLUMNAS, 1 + i / NUM_COLUMNAS);
				}
				devTimMostrarBotones = new DeviceTimer(MostrarBotones,new TimeSpan(0,0,0,partida.getSegsVisualizacion(fase),partida.getMiliSegsVisualizacion(fase)), false, true);
			}
			else
			{
				MostrarBotones();
			}
		}

		/// <summary>
		/// Async void, so callers go on without waiting; after the popup the button shows the score
		/// again, which also passes it to the records through Puntuacion unless the development
		/// view is on.
		/// </summary>
		private async void MostrarPlusVistoAsync(int rachaVisto, int rachaPerfect, int rapidez)
		{
			await imagenes.mostrarPopup(rachaVisto, rachaPerfect, rapidez, BotonMarcador, btnSumar, (estaVertical==true)?width:(width/2));
			if (modoDesarrollo && modoPuntuacionCompleta)
			{
				btnSumar.FontSize = btnSumar.Height / 3;
				btnSumar.Text = "F" + fase.ToString() + " V:" + partida.getTotMsVIS(fase) / 100 + " R:" + partida.getSegsResolucion(fase) + " P:" + partidaEnCurso.getPuntuacionModoInf_Visto();
			}
			else
			{
				btnSumar.Text = Puntuacion().ToString();
			}
		}
		
		//Muestra los controles que antes se ocultaban
		private void MostrarBotones()
		{
			// Runs from the viewing timer or from a visto tap, and stores the countdown's elapsed
			// count at that moment as the viewing time.
			Vaciar();
			//Tiempo pulsando boton visto
			if (devTimResolucion!=null)
			{
				partidaEnCurso.decsVisEfec = devTimResolucion.getDecsTranscurridas();
			}
			else
			{
				partidaEnCurso.decsVisEfec = 0;
			}

			desactivaBotonVisto();
			// partida is adjusted one way when visto was pressed in this phase and the other way
			// when it was not.
			if (partidaEnCurso.visto) { partida.decrementarPorPulsarVisto(); }
			else { partida.incrementarPorNoPulsarVisto(); }
			for (int i = 1; i < NUM_FILAS + 1; i++)
			{
				for (int j = 0; j < NUM_COLUMNAS; j++)
				{
					// Only playable cells get a cover and a button; the others keep their picture
					// visible and cannot be tapped.
					if (imagenes.esJugable((i - 1) * NUM_COLUMNAS + j))
					{
						Cuadricula.Children.Add(botoneraImg[(i - 1) * NUM_COLUMNAS + j], j, i);
						Cuadricula.Children.Add(botonera[(i - 1) * NUM_COLUMNAS + j], j, i);
					}
					else
					{
						Cuadricula.Children.Add(imagenes.getImagen((i - 1) * NUM_COLUMNAS + j), j, i);
					}
				}
			}
			if (settings.modo == Modo.Infinito && partidaEnCurso.visto)
			{MostrarPlusVistoAsync(1 + partidaEnCurso.rachaPulsadoVisto, 0, 0);}

			// The progress bars are placed in the header but stay hidden here.
			mostrarBarrasPrgLbl();
			imagenes.mostrarVidas(Marcador, partida.getMaxFallos(fase), settings);
			estado = 2;
		}

		/// <summary>
		/// Both progress labels span three columns of Marcador, at rows 0 and 1, red and hidden.
		/// </summary>
		private void mostrarBarrasPrgLbl() {
			Marcador.Children.Add(barra1PrgLbl, 0, 0);
			Grid.SetColumnSpan(barra1PrgLbl, 3);
			barra1PrgLbl.BackgroundColor = Color.Red;
			barra1PrgLbl.IsVisible = false;

			Marcador.Children.Add(barra2PrgLbl, 0, 1);
			Grid.SetColumnSpan(barra2PrgLbl, 3);
			barra2PrgLbl.BackgroundColor = Color.Red;
			barra2PrgLbl.IsVisible = false;
		}

		/// <summary>
		/// Countdown callback: the value 6 adds the first warning image and 3 the second; Vaciar
		/// removes both.
		/// </summary>
		private void MostrarAvisoTiempo(int t)
		{
			if (t == 6) { BotonMarcador.Children.Add(imagenes.Tiempo, 0, 0); }
			if (t == 3) { BotonMarcador.Children.Add(imagenes.Tiempo2, 0, 0); }
		}

		/// <summary>
		/// Splits the page height among banner, header, grid and bottom button. On the menu (state
		/// 0) the grid is square to the width and the header gets the rest, at least 100, e.g. 360
		/// x 480 gives a header of 70, raised to 100, and a grid of 330. In play the header is 200
		/// and the grid 3/4 of the width, e.g. 360 x 640 gives a grid of 270 and a button of 120.
		/// </summary>
		private void CalcularAlturas(out double Altura_Banner, out double Altura_Marcador, out double Altura_Cuadricula, out double Altura_Boton, out double Ancho_General)
		{
			Altura_Banner = BANNER_HEIGHT;
			Ancho_General = width;
			if (estado == 0)
			{
				Altura_Cuadricula = width;
				Altura_Marcador = height - Altura_Cuadricula - Altura_Banner;
				Altura_Boton = 0;
				//Si No llega a la altura mínima, se aplanan fila y columna
				if (Altura_Marcador < MINIMO_ALTO_MARCADOR)
				{
					Altura_Marcador = MINIMO_ALTO_MARCADOR;
					Altura_Cuadricula = height - Altura_Banner - Altura_Marcador;
				}
			}
			else //altura vertical x anchoMarco !!!
			{
				Altura_Marcador = ALTO_MARCADOR;
				Altura_Cuadricula = NUM_FILAS * width / NUM_COLUMNAS;
				Altura_Boton = height - Altura_Banner - Altura_Marcador - Altura_Cuadricula;
				//Si No llega a la altura mínima, se aplanan fila y columna
				if (Altura_Boton < MINIMO_ALTURA_BOTON)
				{
					Altura_Boton = MINIMO_ALTURA_BOTON;
					Altura_Marcador = height - Altura_Banner - Altura_Boton - Altura_Cuadricula;
				}
				// If the header and button minimums cannot both fit, the grid shrinks and the
				// width is recomputed to keep 4:3 cells: 360 x 450 leaves 130 < 170, so the grid
				// is 450 - 50 - 70 - 100 = 230 and the width 4 x 230 / 3 ≈ 306.7.
				if (height - Altura_Banner - Altura_Cuadricula < MINIMO_ALTO_MARCADOR + MINIMO_ALTURA_BOTON)
				{
					Altura_Boton = MINIMO_ALTURA_BOTON;
					Altura_Marcador = MINIMO_ALTO_MARCADOR;
					Altura_Cuadricula = height - Altura_Banner - Altura_Boton - Altura_Marcador;
					Ancho_General = NUM_COLUMNAS * Altura_Cuadricula / NUM_FILAS;
				}
			}
		}

		/// <summary>
		/// Caches the size and rebuilds GridMarco, MarCompleto and Cuadricula only on an
		/// orientation change, moving header, grid, visto button and banner to new cells.
		/// </summary>
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			this.width = width;
			this.height = height;
			double Altura_Banner;
			double Altura_Marcador;
			double Altura_Cuadricula;
			double Altura_Boton;
			double Ancho_General;
			if (width > height)
			{
				if (estaVertical != false)
				{
					estaVertical = false;
					// Landscape: three rows share the height below the banner and fonts scale from
					// that row size, e.g. a height of 410 gives 120 and a font of 480 / 17 ≈ 28.2.
					botonWidth = (height - BANNER_HEIGHT) / 3;
					boton_newGame.FontSize = ((botonWidth * 4) / 17);
					boton_records.FontSize = ((botonWidth * 4) / 17);
					boton_settings.FontSize = ((botonWidth * 4) / 17);
					lPuntuacion1.FontSize = ((botonWidth * 4) / 17);
					lPuntuacion2.FontSize = ((botonWidth * 4) / 17);

					Cuadricula.RowDefinitions.Clear();
					Cuadricula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
					for (int r = 0; r < NUM_FILAS; r++)
					{ Cuadricula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); }

					MarCompleto.ColumnDefinitions.Clear();
					MarCompleto.RowDefinitions.Clear();
					MarCompleto.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
					MarCompleto.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
					MarCompleto.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
					MarCompleto.Children.Remove(Marcador);
					MarCompleto.Children.Add(Marcador, 1, 0);

					// The side columns centre a grid of square cells: width 800 and height 410
					// give cells of 120, a grid of 480 and 160 on each side.
					int espacio_lateral = (int)((width - (NUM_COLUMNAS * ((height - BANNER_HEIGHT) / NUM_FILAS))) / 2);
					GridMarco.ColumnDefinitions.Clear();
					GridMarco.RowDefinitions.Clear();
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(BANNER_HEIGHT) });
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
					GridMarco.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(espacio_lateral) });
					GridMarco.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
					GridMarco.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(espacio_lateral) });

					GridMarco.Children.Remove(MarCompleto);
					GridMarco.Children.Add(MarCompleto, 0, 0);
					Grid.SetColumnSpan(MarCompleto, 3);

					GridMarco.Children.Remove(Cuadricula);
					GridMarco.Children.Add(Cuadricula, 1, 1);
					MarCompleto.ColumnSpacing = 0;
					MarCompleto.RowSpacing = 0;
					Cuadricula.ColumnSpacing = 0;
					Cuadricula.RowSpacing = 0;

					GridMarco.Children.Remove(btnVisto);
					GridMarco.Children.Add(btnVisto, 2, 1);
					GridMarco.Children.Remove(imgVisto);
					GridMarco.Children.Add(imgVisto, 2, 1);

					// The banner is taken off in landscape and added again only in portrait.
					GridMarco.Children.Remove(adBanner);
					btnSumar.FontSize = btnSumar.Height / 2;
				}
			}
			else
			{
				if (estaVertical != true)
				{
					estaVertical = true;
					// Portrait: a cell is a quarter of the width, and the cover margin a quarter
					// of that.
					botonWidth = width / 4;
					boton_newGame.FontSize = width / 17;
					boton_records.FontSize = width / 17;
					boton_settings.FontSize = width / 17;
					lPuntuacion1.FontSize = width / 17;
					lPuntuacion2.FontSize = width / 17;

					for (int i = 0; i < NUM_FILAS; i++)
					{
						for (int j = 0; j < NUM_COLUMNAS; j++)
						{
							botoneraImg[i * NUM_COLUMNAS + j].Margin = new Thickness(botonWidth / 4, botonWidth / 4, botonWidth / 4, botonWidth / 4);
							botonera[i * NUM_COLUMNAS + j].Margin = new Thickness(0, 0, 0, 0);
						}
					}

					CalcularAlturas(out Altura_Banner, out Altura_Marcador, out Altura_Cuadricula, out Altura_Boton, out Ancho_General);

					// Row 0 has zero height; rows 1 to 4 share the grid height by four on the
					// menu, or by three during play with row 4 zeroed, as mostrarInfo and
					// BtnSumar_Clicked also set them.
					Cuadricula.RowDefinitions.Clear();
					Cuadricula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
					if (estado == 0) { for (int i = 0; i < NUM_FILAS + 1; i++) { Cuadricula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Altura_Cuadricula / (NUM_FILAS + 1)) }); } }
					else { for (int i = 0; i < NUM_FILAS + 1; i++) { Cuadricula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Altura_Cuadricula / NUM_FILAS) }); } }

					if (estado == 0)
					{
						for (int i = 1; i < NUM_FILAS + 2; i++) { Cuadricula.RowDefinitions.ElementAt(i).Height = new GridLength(Altura_Cuadricula / (NUM_FILAS + 1)); }
					}
					else
					{
						for (int i = 1; i < NUM_FILAS; i++) { Cuadricula.RowDefinitions.ElementAt(i).Height = new GridLength(Altura_Cuadricula / NUM_FILAS); }
						Cuadricula.RowDefinitions.ElementAt(NUM_FILAS + 1).Height = new GridLength(0);
					}

					// Star rows and columns around the fixed sizes centre the content both
					// vertically and horizontally.
					GridMarco.ColumnDefinitions.Clear();
					GridMarco.RowDefinitions.Clear();
					//Cabecera
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Altura_Banner) });
					//Marco Completo
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Altura_Marcador) });
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Altura_Cuadricula) });
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Altura_Boton) });
					GridMarco.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
					GridMarco.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
					GridMarco.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Ancho_General) });
					GridMarco.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

					GridMarco.Children.Remove(MarCompleto);
					MarCompleto.ColumnSpacing = 0;
					MarCompleto.RowSpacing = 0;
					GridMarco.Children.Add(MarCompleto, 0, 2);
					Grid.SetColumnSpan(MarCompleto, 3);

					Cuadricula.ColumnSpacing = 0;
					Cuadricula.RowSpacing = 0;
					GridMarco.Children.Remove(Cuadricula);
					GridMarco.Children.Add(Cuadricula, 1, 3);

					MarCompleto.ColumnDefinitions.Clear();
					MarCompleto.RowDefinitions.Clear();
					MarCompleto.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
					MarCompleto.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
					MarCompleto.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
					MarCompleto.Children.Remove(Marcador);
					MarCompleto.Children.Add(Marcador, 0, 1);

					GridMarco.Children.Remove(btnVisto);
					GridMarco.Children.Add(btnVisto, 1, 4);
					GridMarco.Children.Remove(imgVisto);
					GridMarco.Children.Add(imgVisto, 1, 4);

					GridMarco.Children.Remove(adBanner);
					GridMarco.Children.Add(adBanner, 1, 1);
					btnSumar.FontSize = btnSumar.Height / 1.5;
					if (btnSumar.Height < MINIMO_ALTURA_BOTON)
					{
						btnSumar.FontSize = btnSumar.Height / 2;
					}
				}
			}
		}

		/// <summary>
		/// Hides the visto image and button; the button is also disabled so it cannot be tapped
		/// while hidden, and activaBotonVisto reverses all three.
		/// </summary>
		private void desactivaBotonVisto()
		{
			imgVisto.IsVisible = false;
			btnVisto.IsVisible = false;
			btnVisto.IsEnabled = false;
		}

		private void activaBotonVisto()
		{
			imgVisto.IsVisible = true;
			btnVisto.IsVisible = true;
			btnVisto.IsEnabled = true;
		}

		/// <summary>
		/// Plays a streak sound after tiempo ms, only when the visto streak is positive. Streaks 1
		/// to 8 play a number clip from playerNumber. From 9 on, it plays a voice line picked by
		/// the no-miss phase streak (above 14, 9 or 4) when this phase had no misses, and the first
		/// voice line otherwise.
		/// </summary>
		private void SonidoRacha(int tiempo)
		{
			if (partidaEnCurso.rachaPulsadoVisto > 0)
			{
				if (partidaEnCurso.rachaPulsadoVisto < 9)
				{
					Device.StartTimer(new TimeSpan(0,0,0,0,tiempo),()=> { playerNumber[partidaEnCurso.rachaPulsadoVisto].Play();return false; });
				}
				else
				{
					if (partidaEnCurso.fallos == 0 && partidaEnCurso.rachaFasesSinFallo > 14)
					{
						Device.StartTimer(new TimeSpan(0, 0, 0, 0, tiempo), () => { playerFemaleVoice04Awesome.Play(); return false; });
					}
					else
					{
						if (partidaEnCurso.fallos == 0 && partidaEnCurso.rachaFasesSinFallo > 9)
						{
							Device.StartTimer(new TimeSpan(0, 0, 0, 0, tiempo), () => { playerFemaleVoice03Excellent.Play(); return false; });
						}
						else
						{
							if (partidaEnCurso.fallos == 0 && partidaEnCurso.rachaFasesSinFallo > 4)
							{
								Device.StartTimer(new TimeSpan(0, 0, 0, 0, tiempo), () => { playerFemaleVoice02Wonderful.Play(); return false; });
							}
							else
							{
								Device.StartTimer(new TimeSpan(0, 0, 0, 0, tiempo), () => { playerFemaleVoice01Great.Play(); return false; });
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each Mostrar helper places one to three achievement images over the grid and plays the
		/// phase chime; the variants with visto also queue the streak sound 600 ms later.
		/// </summary>
		private void MostrarVisto()
		{
			MostrarLogroAsync(imagenes.p_visto,1,1,2,3);
			playerFaseVisto.Play();
			SonidoRacha(600);
		}
		private void MostrarPerfect()
		{
			MostrarLogroAsync(imagenes.p_perfect, 1, 1, 2, 3);
			playerFaseVisto.Play();
		}
		private void MostrarFast()
		{
			MostrarLogroAsync(imagenes.p_fast, 1, 1, 2, 3);
			playerFaseVisto.Play();
		}
		private void MostrarPerfectAndFast()
		{
			MostrarLogroAsync(imagenes.p_perfect, 0, 1, 2, 3);
			MostrarLogroAsync(imagenes.p_fast, 2, 1, 2, 3);
			playerFaseVisto.Play();
			// A second chime follows 600 ms later, one for each achievement.
			Device.StartTimer(new TimeSpan(0, 0, 0, 0, 600), () => { playerFaseVisto.Play();return false; });
		}
		private void MostrarPerfectAndVisto()
		{
			MostrarLogroAsync(imagenes.p_perfect, 0, 1, 2, 3);
			MostrarLogroAsync(imagenes.p_visto, 2, 1, 2, 3);
			playerFaseVisto.Play();
			SonidoRacha(600);
		}
		private void MostrarFastAndVisto()
		{
			MostrarLogroAsync(imagenes.p_fast, 0, 1, 2, 3);
			MostrarLogroAsync(imagenes.p_visto, 2, 1, 2, 3);
			playerFaseVisto.Play();
			SonidoRacha(600);
		}
		/// <summary>
		/// Three popups: visto at column 1, row 1 spanning 2 x 2, with perfect and fast side by
		/// side at row 2.
		/// </summary>
		private void MostrarPerfectAndFastAndVisto()
		{
			MostrarLogroAsync(imagenes.p_visto, 1, 1, 2, 2);
			MostrarLogroAsync(imagenes.p_perfect, 0, 2, 2, 2);
			MostrarLogroAsync(imagenes.p_fast, 2, 2, 2, 2);
			playerFaseVisto.Play();
			SonidoRacha(600);
		}
		/// <summary>
		/// Animates an achievement image in place: fade in at 0.2 scale over 300 ms, grow to 1.5
		/// and back to 1 in 200 ms each, dim to 0.8 over 400 ms and fade out over 250 ms, about
		/// 1.35 s in all. The image stays in the grid until the next Vaciar clears it.
		/// </summary>
		private async void MostrarLogroAsync(Image image, int left, int top, int columnSpan, int rowSpan)
		{
			Cuadricula.Children.Add(image, left, top);
			Grid.SetColumnSpan(image, columnSpan);
			Grid.SetRowSpan(image, rowSpan);
			// Reset on each call because the same image objects from imagenes are reused across
			// phases and end each run invisible.
			image.Opacity = 0;
			image.Scale = 0.2;
			await image.FadeTo(1, 300);
			await image.ScaleTo(1.5, 200);
			await image.ScaleTo(1, 200);
			await image.FadeTo(0.8, 400);
			await image.FadeTo(0, 250);
		}
	}
}
