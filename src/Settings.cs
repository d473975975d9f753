/*
 * Holds a chosen mode, difficulty, theme and destinatario, plus an optional calling page. For each
 * listed theme it returns a name prefix, a file extension, an image count and the esLorca flag,
 * with null or 0 for any theme it does not list.
 */
namespace XFappPrueba
{
    public class Settings
    {
        /// <summary>
        /// modo has no initializer, so the parameterless constructor leaves it at the enum's
        /// default value, while the other fields keep their listed defaults.
        /// </summary>
        public Modo modo;
        public Dificultad dificultad = Dificultad.Normal;
        public Tema tema = Tema.Frutas;
        public Destinatario destinatario = Destinatario.FedericoGarciaLorca;
        /// <summary>
        /// Neither constructor sets this field, so it stays null until it is assigned from outside.
        /// </summary>
        public HomePage paginaLlamadora;
        public Settings()
        {

        }
        public Settings(Modo modo, Dificultad dificultad, Tema tema, Destinatario destinatario)
        {
            this.modo = modo;
            this.dificultad = dificultad;
            this.tema = tema;
            this.destinatario = destinatario;

        }

        public string prefijo()
        {
          

            if (tema == Tema.Flores) return "flor";
            if (tema == Tema.Frutas) return "fruta";
            if (tema == Tema.Huerta) return "huerta";
            if (tema == Tema.Bebe) return "bebe";
            if (tema == Tema.Now) return "now";
            if (tema == Tema.Tres) return "tres";
            if (tema == Tema.Rubik) return "rubik";

            return null;
        }
        public string sufijo()
        {
            // Only Flores and Rubik use .png; every other listed theme uses .jpg.
            if (tema == Tema.Flores) return ".png";
            if (tema == Tema.Frutas) return ".jpg";
            if (tema == Tema.Huerta) return ".jpg";
            if (tema == Tema.Bebe) return ".jpg";
            if (tema == Tema.Now) return ".jpg";
            if (tema == Tema.Tres) return ".jpg";
            if (tema == Tema.Rubik) return ".png";
            return null;
        }
        public int numImagenesTema()
        {
            // Rubik has the fewest images, at 6, and Bebe, Now and Tres share the highest count,
            // 21.
            if (tema == Tema.Flores) return 13;
            if (tema == Tema.Frutas) return 18;
            if (tema == Tema.Huerta) return 13;
            if (tema == Tema.Bebe) return 21;
            if (tema == Tema.Now) return 21;
            if (tema == Tema.Tres) return 21;
            if (tema == Tema.Rubik) return 6;
            return 0;
        }
        /// <summary>
        /// True only for Bebe, Now and Tres, the same three themes that have 21 images each.
        /// </summary>
        public bool esLorca()
        {
            if (tema == Tema.Bebe) return true;
            if (tema == Tema.Now) return true;
            if (tema == Tema.Tres) return true;
            return false;
        }
    }
   
}
