/*
 * Exposes localized interface strings as static properties, each looking up a fixed key in the
 * embedded resource set named XFappPrueba.Idiomas.Textos. The strings cover difficulty names,
 * end-of-game messages, main-menu entries, game modes and score labels. Every lookup goes through
 * one lazily created ResourceManager and passes the shared resourceCulture. Setting Culture once
 * therefore changes the language that every property returns afterwards.
 */
namespace XFappPrueba.Idiomas {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Textos {
        
        /// <summary>
        /// Cached manager that stays null until ResourceManager is first read, then is reused by
        /// every string property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString call; while it is null, the ResourceManager falls back
        /// to the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and all members are static, so no instance is needed to read
        /// the strings.
        /// </summary>
        internal Textos() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built only on the first access; later reads return the cached
                // instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the namespace-qualified name of the embedded
                    // resource. The assembly is taken from the Textos type, so satellite
                    // assemblies for other cultures are found relative to it.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("XFappPrueba.Idiomas.Textos", global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(Textos)).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Setting this affects all later property reads but does not change the thread's own
            // culture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each string property uses its own name as the lookup key; if the key is absent from the
        /// chosen culture and all its fallbacks, GetString returns null.
        /// </summary>
        internal static string Dificultad_Dificil {
            get {
                return ResourceManager.GetString("Dificultad_Dificil", resourceCulture);
            }
        }
        
        internal static string Dificultad_Facil {
            get {
                return ResourceManager.GetString("Dificultad_Facil", resourceCulture);
            }
        }
        
        internal static string Dificultad_Normal {
            get {
                return ResourceManager.GetString("Dificultad_Normal", resourceCulture);
            }
        }
        
        internal static string Mensaje_Demasiados_Fallos {
            get {
                return ResourceManager.GetString("Mensaje_Demasiados_Fallos", resourceCulture);
            }
        }
        
        internal static string Mensaje_Tiempo_Acabado {
            get {
                return ResourceManager.GetString("Mensaje_Tiempo_Acabado", resourceCulture);
            }
        }
        
        internal static string Menu_Principal_Configuracion {
            get {
                return ResourceManager.GetString("Menu_Principal_Configuracion", resourceCulture);
            }
        }
        
        internal static string Menu_Principal_Nueva_Partida {
            get {
                return ResourceManager.GetString("Menu_Principal_Nueva_Partida", resourceCulture);
            }
        }
        
        internal static string Menu_Principal_Records {
            get {
                return ResourceManager.GetString("Menu_Principal_Records", resourceCulture);
            }
        }
        
        internal static string Modo_Arcade {
            get {
                return ResourceManager.GetString("Modo_Arcade", resourceCulture);
            }
        }
        
        internal static string Modo_Cartas {
            get {
                return ResourceManager.GetString("Modo_Cartas", resourceCulture);
            }
        }
        
        internal static string Modo_Infinito {
            get {
                return ResourceManager.GetString("Modo_Infinito", resourceCulture);
            }
        }
        
        internal static string Puntuacion {
            get {
                return ResourceManager.GetString("Puntuacion", resourceCulture);
            }
        }
        
        internal static string Record {
            get {
                return ResourceManager.GetString("Record", resourceCulture);
            }
        }
    }
}
