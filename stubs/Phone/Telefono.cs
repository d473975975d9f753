// Stand-in for the phone and its Xamarin.Forms platform: the platform services set as
// Device.PlatformServices, the system resources, the animation ticker and the ad interstitial,
// all on one loop with its own clock (Bucle). No real platform, renderer or ad network is here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XFappPrueba;

namespace Telefono
{
    public static class Telefono
    {
        public static Bucle Bucle { get; private set; }

        /// <summary>
        /// Starts the phone anew: a new loop at time zero, set as this thread's synchronization
        /// context, and the platform services that Xamarin.Forms asks for.
        /// </summary>
        public static void Iniciar()
        {
            Bucle = new Bucle();
            SynchronizationContext.SetSynchronizationContext(new Bucle.Contexto(Bucle));
            Device.PlatformServices = new ServiciosPlataforma();
            Ticker.SetDefault(null);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            DependencyService.Register<IAdInterstitial, AnuncioIntersticial>();
        }

        class ServiciosPlataforma : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => "Telefono";

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Bucle.Invocar(action);

            public void StartTimer(TimeSpan interval, Func<bool> callback) => Bucle.IniciarTemporizador(interval, callback);

            public Ticker CreateTicker() => new Marcapasos();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                var hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }

            public Color GetNamedColor(string name) => Color.Default;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            /// <summary>
            /// A rough size from the text, as a renderer would measure it; images are 64 square.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                string texto = (view as Label)?.Text ?? (view as Button)?.Text;
                if (texto == null) return new SizeRequest(new Size(64, 64));
                double letra = (view as IFontElement)?.FontSize ?? 14;
                return new SizeRequest(new Size(texto.Length * letra * 0.6, letra * 1.3));
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                throw new NotSupportedException("El teléfono de prueba no tiene red.");

            public IIsolatedStorageFile GetUserStoreForApplication() =>
                throw new NotSupportedException("El teléfono de prueba no tiene almacenamiento aislado.");

            public void OpenUriAction(Uri uri) => Console.WriteLine("(abriría " + uri + ")");

            public void QuitApplication() { }
        }

        /// <summary>
        /// The animation ticker: a signal every 16 ms of the loop's clock while animations run.
        /// </summary>
        class Marcapasos : Ticker
        {
            int generacion;

            protected override void EnableTimer()
            {
                int esta = ++generacion;
                Bucle.IniciarTemporizador(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (esta != generacion) return false;
                    SendSignals(16);
                    return esta == generacion;
                });
            }

            protected override void DisableTimer()
            {
                generacion++;
            }
        }

        class RecursosSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }

    /// <summary>
    /// Stand-in for the ad network's interstitial: it says where an ad would show.
    /// </summary>
    public class AnuncioIntersticial : IAdInterstitial
    {
        public void ShowAd()
        {
            Console.WriteLine("[Aquí se mostraría un anuncio intersticial]");
        }
    }
}
