/*
 * Loads and saves the add-in's user settings from a per-user XML configuration file, copying them
 * into the static Global values and back. CargarConfiguracion resolves the file path and writes
 * the embedded default content when the file is absent or cannot be opened. It then opens the file
 * as a mapped exe configuration and reads each typed setting through Get, which falls back to a
 * default when the file, key or parse fails. SalvarConfiguracion needs CargarConfiguracion to have
 * run first, because its setters write into the opened configuration object. It pushes the Global
 * values back through Set and saves, protecting the connection strings section where it can.
 */
using ZenraVik.Properties;
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
namespace ZenraVik
{
    static class Configuracion
    {
        #region CAMPOS Y PROPIEDADES

        /// <summary>
        /// The single opened configuration shared by every accessor. It stays null until
        /// CargarConfiguracion assigns it, and while it is null every getter returns its default.
        /// </summary>
        private static System.Configuration.Configuration configuracion;
        private const string NombreConexion = "ZenraVik.Properties.Settings.ConectSQL";

        /// <summary>
        /// Looks up the named connection entry. A missing entry gives a null from the collection
        /// indexer, so the dereference throws; the catch turns that into null. The setter expects
        /// the entry to already exist in the file.
        /// </summary>
        private static string Conexion
        {
            get
            {
                string ConnectionString;
                if (configuracion != null)
                {
                    try
                    {
                        ConnectionString = configuracion.ConnectionStrings.ConnectionStrings[NombreConexion].ConnectionString;
                    }
                    catch (Exception)
                    {
                        ConnectionString = null;
                    }
                }
                else
                {
                    return null;
                }
                return ConnectionString;
            }
            set
            {
                configuracion.ConnectionStrings.ConnectionStrings[NombreConexion].ConnectionString = value;
            }
        }
        private static PosicionTituloMergeField PonerTitulo
        {
            get
            {
                // Enum.Parse accepts both names and numeric strings. The setter stores the numeric
                // form ("d"), so for example a member whose value is 2 is written as "2". A
                // missing or unparsable value reads as Ninguno.
                return Get<PosicionTituloMergeField>("PonerTitulo", v => (PosicionTituloMergeField)Enum.Parse(typeof(PosicionTituloMergeField), v), PosicionTituloMergeField.Ninguno);
            }
            set
            {
                Set("PonerTitulo", value.ToString("d"));
            }
        }
        /// <summary>
        /// Returns Default in three cases: the configuration isn't loaded, the key is absent, or
        /// Parser throws. For example, "SaltoLinea" = "yes" makes Convert.ToBoolean throw, so the
        /// result is false.
        /// </summary>
        private static T Get<T>(string clave, Func<string, T> Parser, T Default)
        {
            if (configuracion == null)
                return Default;
            if (configuracion.AppSettings.Settings[clave] == null)
                return Default;
            try
            {
                return Parser(configuracion.AppSettings.Settings[clave].Value);
            }
            catch (Exception)
            {
                return Default;
            }
        }

        private const string StrTextosCajetin = "TextosCajetin_";
        /// <summary>
        /// Keys are per language code and lower-cased, e.g. "ES" becomes "TextosCajetin_es", so
        /// reads and writes match whatever case the caller uses.
        /// </summary>
        private static string CrearClave(string sufijo) { return StrTextosCajetin + sufijo.ToLower(); }
        /// <summary>
        /// The getter builds a fresh list each time with exactly the "es" and "eu" entries, each
        /// with its own default text. The setter writes every entry it receives, so codes other
        /// than those two are stored but never read back.
        /// </summary>
        private static ListaTextosCajetin TextosCajetin
        {
            get
            {
                return new ListaTextosCajetin
                {
                    ["es"] = Get<string>(CrearClave("es"), (v => Convert.ToString(v)), Configuracion_Resources.TextoCajetin),
                    ["eu"] = Get<string>(CrearClave("eu"), (v => Convert.ToString(v)), $"Dokumentu honen baliotasuna egiaztatzeko hurrengo Web-an sarbideratu zaitez edo QR irudia irakurri ezazu")
                };
            }
            set
            {
                foreach (var KeyLang in value)
                {
                    Set(CrearClave(KeyLang.Key), KeyLang.Value);
                }
            }
        }
        /// <summary>
        /// Overwrites an existing key. When the key is absent the indexer yields null and the
        /// assignment throws, so the catch adds the key instead.
        /// </summary>
        private static void Set(string clave, string valor)
        {
            try
            {
                configuracion.AppSettings.Settings[clave].Value = valor;
            }
            catch (Exception) //La clave no existe en el fichero de configuración creado anteriormente
            {
                configuracion.AppSettings.Settings.Add(clave, valor);
            }
        }
        private static bool SaltoLinea
        {
            get
            {
                return Get<bool>("SaltoLinea", v => Convert.ToBoolean(v), false);
            }
            set
            {
                Set("SaltoLinea", value.ToString());
            }
        }
        private static CultureInfo Idioma
        {
            get
            {
                // An empty stored value means no explicit culture, which reads as null; the setter
                // writes "" for null so the round trip holds. An unknown culture name makes
                // GetCultureInfo throw, and Get then returns null.
                return Get<CultureInfo>("Idioma", (v => string.IsNullOrEmpty(v) ? null : CultureInfo.GetCultureInfo(v)), null);
            }
            set
            {
                Set("Idioma", (value == null) ? "" : (value.Name));
            }
        }
        private static string FileConfig
        {
            get
            {
                // Looks for an existing User.config in a fixed subfolder of the user's local
                // application data folder. Otherwise it returns the composed path in that folder.
                // Any failure, such as the folder not existing yet, also yields the composed path.
                DirectoryInfo Dir = new DirectoryInfo(String.Format(@"{0}\CGS S.L\ZenraVik", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)));
                try
                {
                    FileInfo[] FilesUser = Dir.GetFiles("User.config");
                    if (FilesUser.Length > 0)
                    {
                        return FilesUser[0].FullName;
                    }
                    else
                    {
                        return string.Format(@"{0}\User.config", Dir.FullName);
                    }
                }
                catch (Exception)
                {
                    //Error de falta de permisos
                    return string.Format(@"{0}\User.config", Dir.FullName);
                }
            }
        }

        /// <summary>
        /// Creates the whole directory chain if needed, then overwrites the file with the embedded
        /// default content, discarding any earlier settings.
        /// </summary>
        public static void CrearFicheroConfiguracion(string ruta)
        {
            FileInfo FichConfig = new FileInfo(ruta);
            Directory.CreateDirectory(FichConfig.DirectoryName);
            File.WriteAllText(ruta, Resources.ZenraVik);
        }
        public static void CargarConfiguracion()
        {
            string ficheroConfiguracion = FileConfig;
            // On first run there is no file yet, so the defaults are written before opening.
            if (!File.Exists(ficheroConfiguracion))
            {
                CrearFicheroConfiguracion(ficheroConfiguracion);
            }
            //Fichero de configuración del addin
            ExeConfigurationFileMap MapaFichero = new ExeConfigurationFileMap
            {
                ExeConfigFilename = ficheroConfiguracion
            };
            try
            {
                // If the file cannot be opened it is rewritten with defaults and opened again.
                configuracion = ConfigurationManager.OpenMappedExeConfiguration(MapaFichero, ConfigurationUserLevel.None);
            }
            catch
            {
                // A second failure after rewriting the defaults is not caught and reaches the
                // caller.
                CrearFicheroConfiguracion(ficheroConfiguracion);
                configuracion = ConfigurationManager.OpenMappedExeConfiguration(MapaFichero, ConfigurationUserLevel.None);
            }
            //Configuraciones
            Global.ConexionSQL = Conexion;
            // Each setting falls back to its own default independently, so one unreadable value
            // doesn't stop the others from loading.
            Global.PonerTitulo = PonerTitulo;
            Global.SaltoLinea = SaltoLinea;
            Global.IdiomaUsuario = Idioma;
            Global.TextosCajetin = TextosCajetin;
            Global.PanelFormulasVisibleAlInicio = WordPanelFormulasVisible;
            Global.PanelPlantillaVisibleAlInicio = WordPanelPlantillaVisible;
            Global.PanelVariablesVisibleAlInicio = WordPanelVariablesVisible;
        }
        public static void SalvarConfiguracion()
        {
            // These assignments only change the in-memory configuration; nothing reaches disk
            // until Save below.
            Conexion                        = Global.ConexionSQL;
            PonerTitulo                     = Global.PonerTitulo;
            SaltoLinea                      = Global.SaltoLinea;
            Idioma                          = Global.IdiomaUsuario;
            TextosCajetin                   = Global.TextosCajetin;
            WordPanelFormulasVisible        = Global.PanelFormulasVisibleAlInicio;
            WordPanelPlantillaVisible       = Global.PanelPlantillaVisibleAlInicio;
            WordPanelVariablesVisible       = Global.PanelVariablesVisibleAlInicio;
            try
            {
                ConfigurationSection ConnectionSection = configuracion.GetSection(@"connectionStrings");
                // When the section is still plain text, it is protected and a full save is forced
                // so the encrypted form replaces the stored text. Once protected, later saves use
                // the default mode.
                if (!ConnectionSection.SectionInformation.IsProtected)
                {
                    ConnectionSection.SectionInformation.ProtectSection(@"DataProtectionConfigurationProvider");
                    ConnectionSection.SectionInformation.ForceSave = true;
                    configuracion.Save(ConfigurationSaveMode.Full);
                }
                else
                {
                    configuracion.Save();
                }
            }
            catch (NotSupportedException)
            {
                // Sin DPAPI (fuera de Windows) la cadena de conexión se guarda sin cifrar.
                configuracion.GetSection(@"connectionStrings").SectionInformation.UnprotectSection();
                configuracion.Save(ConfigurationSaveMode.Full);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// bool.ToString writes "True"/"False", which Convert.ToBoolean reads back; any other
        /// stored text reads as false. The same holds for the other two panel flags below.
        /// </summary>
        private static bool WordPanelFormulasVisible
        {
            get
            {
                return Get("WordPanelFormulasVisible", v => Convert.ToBoolean(v), false);
            }
            set
            {
                Set("WordPanelFormulasVisible", value.ToString());
            }
        }

        private static bool WordPanelPlantillaVisible
        {
            get
            {
                return Get("WordPanelPlantillaVisible", v => Convert.ToBoolean(v), false);
            }
            set
            {
                Set("WordPanelPlantillaVisible", value.ToString());
            }
        }

        private static bool WordPanelVariablesVisible
        {
            get
            {
                return Get("WordPanelVariablesVisible", v => Convert.ToBoolean(v), false);
            }
            set
            {
                Set("WordPanelVariablesVisible", value.ToString());
            }
        }
        #endregion
    }
}
