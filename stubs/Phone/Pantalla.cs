// Stand-in for the phone's screen: a text screen with typed taps. It lays out the page on top
// (the last modal page, else MainPage) at the phone's size, sends it Appearing when it comes on
// top, and prints its visible labels, buttons and images with their grid cells, each button that
// can be tapped numbered. No renderer draws anything.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xamarin.Forms;

namespace Telefono
{
    public class Pantalla
    {
        readonly Application app;
        readonly TextWriter salida;
        double ancho;
        double alto;
        Page arriba;
        string ultima;
        readonly List<Button> botones = new List<Button>();

        public Pantalla(Application app, TextWriter salida, double ancho = 360, double alto = 640)
        {
            this.app = app;
            this.salida = salida;
            this.ancho = ancho;
            this.alto = alto;
        }

        /// <summary>
        /// The buttons numbered on the screen as last drawn: number n is Botones[n - 1].
        /// </summary>
        public IReadOnlyList<Button> Botones => botones;

        Page Arriba => app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;

        /// <summary>
        /// Lays out every page at the phone's size and brings the page on top to the front. Pending
        /// work runs first, so a page pushed or popped by a tap is the one shown.
        /// </summary>
        void Actualizar()
        {
            Telefono.Bucle.Avanzar(TimeSpan.Zero);
            var rect = new Rectangle(0, 0, ancho, alto);
            app.MainPage.Layout(rect);
            foreach (Page modal in app.MainPage.Navigation.ModalStack) modal.Layout(rect);
            Page nueva = Arriba;
            if (nueva != arriba)
            {
                ((IPageController)arriba)?.SendDisappearing();
                arriba = nueva;
                ((IPageController)arriba).SendAppearing();
            }
            Telefono.Bucle.Avanzar(TimeSpan.Zero);
        }

        /// <summary>
        /// Draws the page on top as text, prints it and returns it.
        /// </summary>
        public string Mostrar()
        {
            ultima = Componer();
            salida.Write(ultima);
            return ultima;
        }

        /// <summary>
        /// Prints the screen again only where it changed since it was last printed.
        /// </summary>
        public void MostrarSiCambia()
        {
            string ahora = Componer();
            if (ahora == ultima) return;
            ultima = ahora;
            salida.Write(ahora);
        }

        string Componer()
        {
            Actualizar();
            botones.Clear();
            var texto = new StringBuilder();
            texto.AppendLine("== " + arriba.GetType().Name + " " + ancho + " x " + alto + " ==");
            if (arriba is ContentPage pagina && pagina.Content != null) Dibujar(pagina.Content, 0, texto);
            return texto.ToString();
        }

        void Dibujar(View vista, int nivel, StringBuilder texto)
        {
            if (!vista.IsVisible || vista.Opacity == 0 || SinSitio(vista)) return;
            string linea = null;
            IEnumerable<View> hijos = Enumerable.Empty<View>();
            switch (vista)
            {
                case Button boton:
                    string nombre = "botón \"" + Limpiar(boton.Text) + "\"";
                    if (boton.IsEnabled)
                    {
                        botones.Add(boton);
                        linea = "(" + botones.Count + ") " + nombre;
                    }
                    else linea = nombre + " (desactivado)";
                    break;
                case Label etiqueta:
                    linea = string.IsNullOrEmpty(etiqueta.Text) ? "barra " + etiqueta.BackgroundColor.ToHex() : "texto \"" + Limpiar(etiqueta.Text) + "\"";
                    break;
                case Image imagen:
                    linea = "imagen " + ((imagen.Source as FileImageSource)?.File ?? "-");
                    break;
                case ScrollView desplazable:
                    linea = "desplazable";
                    if (desplazable.Content != null) hijos = new[] { desplazable.Content };
                    break;
                case Layout<View> contenedor:
                    linea = contenedor.GetType().Name.ToLowerInvariant();
                    hijos = contenedor.Children;
                    break;
                default:
                    linea = vista.GetType().Name + " (vacío)";
                    break;
            }
            texto.Append(new string(' ', 2 * nivel)).Append(linea).AppendLine(Celda(vista));
            foreach (View hijo in hijos.ToList()) Dibujar(hijo, nivel + 1, texto);
        }

        static string Limpiar(string texto) => (texto ?? "").Replace("\r\n", " / ").Replace("\n", " / ");

        static string Celda(View vista)
        {
            if (!(vista.Parent is Grid)) return "";
            return "  [f" + Tramo(Grid.GetRow(vista), Grid.GetRowSpan(vista)) + " c" + Tramo(Grid.GetColumn(vista), Grid.GetColumnSpan(vista)) + "]";
        }

        static string Tramo(int desde, int cuantos) => cuantos > 1 ? desde + "-" + (desde + cuantos - 1) : desde.ToString();

        /// <summary>
        /// A view in a grid has no room where all its rows, or all its columns, are fixed at zero.
        /// </summary>
        static bool SinSitio(View vista)
        {
            if (!(vista.Parent is Grid rejilla)) return false;
            bool filasCero = Enumerable.Range(Grid.GetRow(vista), Grid.GetRowSpan(vista))
                .All(f => f < rejilla.RowDefinitions.Count && Cero(rejilla.RowDefinitions[f].Height));
            bool columnasCero = Enumerable.Range(Grid.GetColumn(vista), Grid.GetColumnSpan(vista))
                .All(c => c < rejilla.ColumnDefinitions.Count && Cero(rejilla.ColumnDefinitions[c].Width));
            return filasCero || columnasCero;
        }

        static bool Cero(GridLength medida) => medida.IsAbsolute && medida.Value == 0;

        /// <summary>
        /// Taps button n of the screen as last drawn.
        /// </summary>
        public void Tocar(int n)
        {
            ((IButtonController)botones[n - 1]).SendClicked();
            Actualizar();
        }

        /// <summary>
        /// Turns the phone: width and height swap.
        /// </summary>
        public void Girar()
        {
            (ancho, alto) = (alto, ancho);
            Actualizar();
        }

        /// <summary>
        /// One typed line: a button's number taps it, an empty line prints the screen again,
        /// "girar" turns the phone, "q" quits (returns false).
        /// </summary>
        public bool Ejecutar(string linea)
        {
            linea = linea.Trim();
            if (linea == "q") return false;
            if (linea == "") Mostrar();
            else if (linea == "girar") { Girar(); Mostrar(); }
            else if (int.TryParse(linea, out int n) && n >= 1 && n <= botones.Count) { Tocar(n); Mostrar(); }
            else salida.WriteLine("? número de botón, línea vacía, girar o q");
            return true;
        }

        /// <summary>
        /// The head's run: the loop's clock follows real time, typed lines are taps, and the screen
        /// is printed again whenever it changes. Ends on "q" or at the end of the input.
        /// </summary>
        public void Correr(TextReader entrada)
        {
            var lineas = new BlockingCollection<string>();
            var lector = new Thread(() =>
            {
                string l;
                while ((l = entrada.ReadLine()) != null) lineas.Add(l);
                lineas.CompleteAdding();
            }) { IsBackground = true };
            lector.Start();
            Mostrar();
            var reloj = Stopwatch.StartNew();
            TimeSpan antes = TimeSpan.Zero;
            while (!lineas.IsCompleted)
            {
                if (lineas.TryTake(out string linea, 50) && !Ejecutar(linea)) return;
                TimeSpan ahora = reloj.Elapsed;
                Telefono.Bucle.Avanzar(ahora - antes);
                antes = ahora;
                MostrarSiCambia();
            }
        }
    }
}
