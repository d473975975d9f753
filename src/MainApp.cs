/*
 * Declares the app's shared enums and the interfaces for platform services: a SQLite connection,
 * audio playback and interstitial ads. It also defines the Xamarin.Forms Application subclass,
 * which starts on HomePage and hands out one lazily created DataAccess through DAUtil.
 */
namespace XFappPrueba
{
    using System.Xml.Serialization;

    using SQLite;

    using Xamarin.Forms;

    public enum Tema
    {
        Flores = 0,
        Frutas = 1,
        Huerta = 2,
        Rubik = 3,
        Bebe = 4,
        Now = 5,
        Tres = 6
    }

    public enum Destinatario
    {
        PublicoGeneral,
        FedericoGarciaLorca
    }

    public enum Modo
    {
        Arcade,
        Infinito,
        Cartas
    }

    /// <summary>
    /// Orden lists the same names as Tema in a different sequence and without explicit values, so
    /// its members are numbered 0 to 6 in the order shown. For example, Bebe is 0 here but 4 in
    /// Tema.
    /// </summary>
    public enum Orden
    {
        Bebe,
        Now,
        Tres,
        Flores,
        Frutas,
        Huerta,
        Rubik
    }

    public enum Dificultad
    {
        Facil,
        Normal,
        Dificil
    }

    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }

    public interface IAudio
    {
        void PlayAudioFile(string fileName);
    }

    public interface IAdInterstitial
    {
        void ShowAd();
    }

    public class App : Application
    {
        static DataAccess dbUtils;

        public App()
        {
            MainPage = new HomePage();
        }

        public static DataAccess DAUtil
        {
            get
            {
                // The instance is created on the first read and then shared by every caller of
                // DAUtil.
                if (dbUtils == null) dbUtils = new DataAccess();
                return dbUtils;
            }
        }
    }
}
