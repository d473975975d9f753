/*
 * Builds a settings screen that edits a shared Settings object in place. The constructor binds
 * that object, wires the button handlers and draws the current difficulty, mode and theme, and
 * each handler then writes its choice straight back into the object. Difficulty and mode each
 * appear as pairs of images: an activate helper shows the second image, hides the first and plays
 * a selection sound, and a deactivate helper does the reverse. The chosen theme is marked by
 * moving one indicator image to that theme's grid column. Two click counters follow the order of
 * difficulty and mode presses and change developer flags on the calling page when they reach 8,
 * while OnSizeAllocated rebuilds the theme columns on orientation changes and scales fonts to the
 * shorter screen side.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;

namespace XFappPrueba
{
    public partial class SettingsPage : ContentPage
    {
        //Reproductor
        ISimpleAudioPlayer playerSeleccion = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
        //Atributos
        private Settings settings;
        /// <summary>
        /// Keeps a reference to the theme indicator so handlers can detach it and re-add it at
        /// another column; each Remove before an Add keeps it from appearing in GridTemas.Children
        /// twice.
        /// </summary>
        private Image imgA; //Es un parche para arreglar el clonado de la imagen de activacion.

        /// <summary>
        /// Counts alternating Facil and Normal presses. Facil increments it only on an even count,
        /// Normal only on an odd one, and a press out of turn resets it to 0. From 0, Facil gives
        /// 1, Normal gives 2, and four such pairs give 8, which only the Normal handler checks for.
        /// </summary>
        int clave1 = 0;
        /// <summary>
        /// Same parity counter for the mode buttons: Arcade increments it on an even count,
        /// Infinito on an odd one, anything else resets it, and only the Infinito handler acts when
        /// it equals 8.
        /// </summary>
        int clave2 = 0;

        /// <summary>
        /// The Settings object is edited in place, so the caller sees every change without a return
        /// value. Each difficulty and each mode is either activated or deactivated below, so every
        /// image pair starts in a defined state.
        /// </summary>
        public SettingsPage(Settings s)
        {
            InitializeComponent();

            //Inicializamos los sonidos
            playerSeleccion.Load("Button05.mp3");

            BindingContext = s;

            // Must be set before Inicializaciones, which reads tema and destinatario from it.
            settings = s;

            // Must be assigned before Inicializaciones, which removes imgA and places it again.
            imgA = imgActivo; //El parche de fierro
            Inicializaciones();

            //CASO DIFICULTAD
            if (settings.dificultad == Dificultad.Dificil)
                activarModoDificil();
            else
                desactivarModoDificil();

            //CASO NORMAL
            if (settings.dificultad == Dificultad.Normal)
                activarModoNormal();
            else
                desactivarModoNormal();

            //CASO FACIL
            if (settings.dificultad == Dificultad.Facil)
                activarModoFacil();
            else
                desactivarModoFacil();

            //CASO ARCADE
            if (settings.modo == Modo.Arcade)
                activarModoArcade();
            else
                desactivarModoArcade();

            //CASO INFINITO
            if (settings.modo == Modo.Infinito)
                activarModoInfinito();
            else
                desactivarModoInfinito();

            //CASO CARTAS
            if (settings.modo == Modo.Cartas)
                activarModoCartas();
            else
                desactivarModoCartas();
        }

        /// <summary>
        /// Subscribes with +=, so calling this a second time would make each click run its handler
        /// twice; after wiring, it places the theme indicator.
        /// </summary>
        private void Inicializaciones()
        {
            //Manejadores
                //MODOS
            btnModoArcade.Clicked += BtnModoArcade_Clicked;
            btnModoInfinito.Clicked += BtnModoInfinito_Clicked;
            btnModoCartas.Clicked += BtnModoCartas_Clicked;

                //Temas
            btnTemaFlores.Clicked += BtnTemaFlores_Clicked;
            btnTemaFrutas.Clicked += BtnTemaFrutas_Clicked;
            btnTemaHuerta.Clicked += BtnTemaHuerta_Clicked;
            btnTemaBebes.Clicked += BtnTemaBebes_Clicked;
            btnTemaNow.Clicked += BtnTemaNow_Clicked;
            btnTemaTres.Clicked += BtnTemaTres_Clicked;

            //Dificultad
            btnModoFacil.Clicked += BtnModoFacil_Clicked;
            btnModoNormal.Clicked += BtnModoNormal_Clicked;
            btnModoDificil.Clicked += BtnModoDificil_Clicked;

            //Boton de Ok
            btnOkSettings.Clicked += BtnOkSettings_Clicked;

            //Estado activo temas
            GridTemas.Children.Remove(imgA);
            // Columns match the theme handlers: Bebe 0, Now 1, Tres 2, Flores 3, Frutas 4, Huerta
            // 5. If tema matches none of them, the indicator stays removed.
            if (settings.tema == Tema.Flores)
                GridTemas.Children.Add(imgA, 3, 0);
            if (settings.tema == Tema.Frutas)
                GridTemas.Children.Add(imgA, 4, 0);
            if (settings.tema == Tema.Huerta)
                GridTemas.Children.Add(imgA, 5, 0);
            if (settings.tema == Tema.Bebe)
                GridTemas.Children.Add(imgA, 0, 0);
            if (settings.tema == Tema.Now)
                GridTemas.Children.Add(imgA, 1, 0);
            if (settings.tema == Tema.Tres)
                GridTemas.Children.Add(imgA, 2, 0);

            // The general public gets a different banner image.
            if(settings.destinatario == Destinatario.PublicoGeneral)
                imgBanner.Source = "tituloFrutasReales.jpg";
        }

        //MANEJADORES
        void BtnOkSettings_Clicked(object sender, EventArgs e)
        {

            // The pop is started without awaiting it, so the two calls on paginaLlamadora run
            // right away instead of after the modal has closed.
            Navigation.PopModalAsync();
            //Llamamos a mostrar vidas y quitar el boton de log.
            settings.paginaLlamadora.llamarMostrarVidas();
            settings.paginaLlamadora.quitarBotonLog();

        }

        //FUNCIONES
        private void desactivarModoFacil()
        {
            // The deactivated state shows the first image of a pair and hides the second; every
            // other deactivate helper follows the same pattern.
            imgModoFacil1.IsVisible = true;
            imgModoFacil2.IsVisible = false;
        }
        private void desactivarModoNormal()
        {
            imgModoNormal1.IsVisible = true;
            imgModoNormal2.IsVisible = false;
        }
        private void desactivarModoDificil()
        {
            imgModoDificil1.IsVisible = true;
            imgModoDificil2.IsVisible = false;
        }
        private void activarModoFacil()
        {
            // Every activate helper plays the shared sound, so constructing the page plays it once
            // for a matching difficulty and once for a matching mode.
            playerSeleccion.Play();
            imgModoFacil1.IsVisible = false;
            imgModoFacil2.IsVisible = true;

        }
        private void activarModoNormal()
        {
            playerSeleccion.Play();
            imgModoNormal1.IsVisible = false;
            imgModoNormal2.IsVisible = true;
        }
        private void activarModoDificil()
        {
            playerSeleccion.Play();
            imgModoDificil1.IsVisible = false;
            imgModoDificil2.IsVisible = true;
        }

        private void desactivarModoArcade()
        {
            imgModoArcade1.IsVisible = true;
            imgModoArcade2.IsVisible = false;
        }
        private void desactivarModoInfinito()
        {
            imgModoInfinito1.IsVisible = true;
            imgModoInfinito2.IsVisible = false;
        }
        private void desactivarModoCartas()
        {
            imgModoCartas1.IsVisible = true;
            imgModoCartas2.IsVisible = false;
        }
        private void activarModoArcade()
        {
            playerSeleccion.Play();
            imgModoArcade2.IsVisible = true;
            imgModoArcade1.IsVisible = false;
        }
        private void activarModoInfinito()
        {
            playerSeleccion.Play();
            imgModoInfinito2.IsVisible = true;
            imgModoInfinito1.IsVisible = false;
        }
        private void activarModoCartas()
        {
            playerSeleccion.Play();
            imgModoCartas2.IsVisible = true;
            imgModoCartas1.IsVisible = false;
        }

        //Modos
        void BtnModoDificil_Clicked(object sender, EventArgs e)
        {
            // Each difficulty handler stores its choice, deactivates the other two and activates
            // its own, so exactly one pair shows its second image. Dificil leaves clave1
            // unchanged, so pressing it between other presses does not break the count.
            settings.dificultad = Dificultad.Dificil;
            desactivarModoFacil();
            desactivarModoNormal();
            activarModoDificil();
        }
        void BtnModoNormal_Clicked(object sender, EventArgs e)
        {
            //Comprobacion de clave 
            if (clave1 % 2 == 1)
                clave1++;
            else
                clave1 = 0;

            // The counter is updated before this point, so the check below includes the current
            // press.
            settings.dificultad = Dificultad.Normal;
            desactivarModoFacil();
            activarModoNormal();
            desactivarModoDificil();

            // Fires only at exactly 8. At 8 the next Normal press finds an even count and resets
            // it to 0, while Facil moves it on to 9, so it can fire again only after a reset and a
            // new run to 8.
            if (clave1 == 8)
            {
                // Flips developer mode on the calling page, clears modoPuntuacionCompleta and
                // swaps the Dificil image for a third variant as visible feedback.
                settings.paginaLlamadora.modoDesarrollo = !settings.paginaLlamadora.modoDesarrollo;
                settings.paginaLlamadora.modoPuntuacionCompleta = false;
                imgModoDificil1.IsVisible = false;
                imgModoDificil3.IsVisible = true;
            }

        }

        /// <summary>
        /// Increments clave1 on an even count: 0 becomes 1 and 2 becomes 3, while an odd count such
        /// as 1 resets to 0.
        /// </summary>
        void BtnModoFacil_Clicked(object sender, EventArgs e)
        {

            //Comprobacion de clave 
            if (clave1 % 2 == 0)
                clave1++;
            else
                clave1 = 0;

            settings.dificultad = Dificultad.Facil;
            activarModoFacil();
            desactivarModoNormal();
            desactivarModoDificil();
        }

        //Temas
        void BtnTemaHuerta_Clicked(object sender, EventArgs e)
        {
            // Each theme handler plays the sound, stores the theme and moves the indicator to that
            // theme's column in row 0.
            playerSeleccion.Play();
            settings.tema = Tema.Huerta;
            GridTemas.Children.Remove(imgA);
            GridTemas.Children.Add(imgA, 5, 0);

        }
        void BtnTemaFrutas_Clicked(object sender, EventArgs e)
        {
            playerSeleccion.Play();
            settings.tema = Tema.Frutas;

            GridTemas.Children.Remove(imgA);
            GridTemas.Children.Add(imgA, 4, 0);

        }
        void BtnTemaFlores_Clicked(object sender, EventArgs e)
        {
            playerSeleccion.Play();
            settings.tema = Tema.Flores;
            GridTemas.Children.Remove(imgA);
            GridTemas.Children.Add(imgA, 3, 0);
        }

        //Cartas
        void BtnModoCartas_Clicked(object sender, EventArgs e)
        {
            // Mode handlers mirror the difficulty ones: store the mode, activate its own pair and
            // deactivate the other two. Cartas leaves clave2 unchanged.
            settings.modo = Modo.Cartas;
            activarModoCartas();
            desactivarModoInfinito();
            desactivarModoArcade();
        }

        void BtnTemaTres_Clicked(object sender, EventArgs e)
        {
            playerSeleccion.Play();
            settings.tema = Tema.Tres;
            GridTemas.Children.Remove(imgA);
            GridTemas.Children.Add(imgA, 2, 0);

        }

        void BtnTemaNow_Clicked(object sender, EventArgs e)
        {
            playerSeleccion.Play();
            settings.tema = Tema.Now;
            GridTemas.Children.Remove(imgA);
            GridTemas.Children.Add(imgA, 1, 0);

        }

        /// <summary>
        /// Column 0 is one of the three columns that OnSizeAllocated gives zero width for the
        /// general public.
        /// </summary>
        void BtnTemaBebes_Clicked(object sender, EventArgs e)
        {
            settings.tema = Tema.Bebe;
            GridTemas.Children.Remove(imgA);
            GridTemas.Children.Add(imgA, 0, 0);
        }

        void BtnModoInfinito_Clicked(object sender, EventArgs e)
        {

            //Comprobacion de clave 
            if (clave2 % 2 == 1)
                clave2++;
            else
                clave2 = 0;

            // clave2 has already counted this press, so alternating Arcade and Infinito four times
            // from 0 reaches 8 at the check below.
            settings.modo = Modo.Infinito;
            desactivarModoCartas();
            activarModoInfinito();
            desactivarModoArcade();

            if (clave2 == 8)
            {
                // Unlike the Normal counterpart, this sets both flags to true instead of toggling,
                // and swaps the Cartas image for its third variant.
                settings.paginaLlamadora.modoDesarrollo = true;
                settings.paginaLlamadora.modoPuntuacionCompleta = true;
                imgModoCartas1.IsVisible = false;
                imgModoCartas3.IsVisible = true;
            }
        }

        void BtnModoArcade_Clicked(object sender, EventArgs e)
        {
            //Comprobacion de clave 
            if (clave2 % 2 == 0)
                clave2++;
            else
                clave2 = 0;

            // clave2 is updated before the mode is applied, as in the other counted handlers.
            settings.modo = Modo.Arcade;
            desactivarModoCartas();
            desactivarModoInfinito();
            activarModoArcade();

        }

        /// <summary>
        /// Holds the shorter screen side from the last orientation change and drives every font
        /// size below.
        /// </summary>
        double anchoMenu;
        /// <summary>
        /// Null until the first layout, so the first call always rebuilds the grid; after that,
        /// columns are rebuilt only when orientation flips, not on every size change.
        /// </summary>
        bool? estaVertical;

        protected override void OnSizeAllocated(double width, double height)
        {
            // Assigned only inside the rebuild branches, where it sets the width of columns 0 to
            // 2.
            double anchoCasilla = 0;
            base.OnSizeAllocated(width, height);

            //Posicion grid (true: vertical, false:horizontal)
            if (width > height)
            {
                if (estaVertical != false)
                {
                    estaVertical = false;
                    // In landscape the height is the shorter side: 1280 by 720 gives anchoMenu
                    // 720.
                    anchoMenu = height;
                    // Clearing both lists before adding keeps exactly one row and six columns
                    // after every rebuild.
                    GridTemas.ColumnDefinitions.Clear();
                    GridTemas.RowDefinitions.Clear();
                    GridTemas.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    // For the general public, columns 0 to 2 (Bebe, Now, Tres) get zero width,
                    // which hides those themes.
                    if (settings.destinatario == Destinatario.PublicoGeneral)
                        anchoCasilla = 0;
                    else
                        anchoCasilla = (width / 3);
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoCasilla) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoCasilla) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoCasilla) });
                    // The last three theme columns take a third of the full width each: 1280 / 3
                    // is about 426.7.
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width / 3) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width / 3) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width / 3) });


                }
            }
            else
            {
                if (estaVertical != true)
                {
                    estaVertical = true;
                    // In portrait the width is the shorter side, so anchoMenu / 3 below equals
                    // width / 3.
                    anchoMenu = width;
                    GridTemas.ColumnDefinitions.Clear();
                    GridTemas.RowDefinitions.Clear();
                    GridTemas.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    if (settings.destinatario == Destinatario.PublicoGeneral)
                        anchoCasilla = 0;
                    else
                        anchoCasilla = (width / 3);
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoCasilla) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoCasilla) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoCasilla) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoMenu / 3) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoMenu / 3) });
                    GridTemas.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(anchoMenu / 3) });
                }
            }

            //Activacion Fonts-size
            lblTitConfiguracion.FontSize = (anchoMenu / 10);

            // Fonts are recomputed on every size change: with anchoMenu 360 the title gets 36, the
            // OK button about 25.7, and each mode and difficulty button 20.
            btnOkSettings.FontSize = (anchoMenu / 14);

            //MODOS
            btnModoArcade.FontSize = (anchoMenu / 18);
            btnModoCartas.FontSize = (anchoMenu / 18);
            btnModoInfinito.FontSize = (anchoMenu / 18);
            btnModoNormal.FontSize = (anchoMenu / 18);
            btnModoFacil.FontSize = (anchoMenu / 18);
            btnModoDificil.FontSize = (anchoMenu / 18);
        }
    }
}
