/*
 * Runs a Word add-in built on Add-in Express that adds a ribbon tab and three task panes and keeps
 * them in step with the active document and the configured SQL database. The constructor loads the
 * configuration, applies the user's UI culture, builds the components and shows the current
 * connection in read-only boxes. Word's DocumentOpen and DocumentChange events lead into
 * SincronizarEstadoPlugIn. That method tests the database and reads the document's custom
 * properties to set Global.PlantillaActiva and Global.TipoDocActivo, then loads lists and opens
 * panes. ActualizarVisibilidadRibbon then enables each ribbon control whose flags in
 * ControlesVisibilidad match the document type. Most shared state lives in Global, and pane
 * visibility is captured there whenever a document closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Linq;
using System.Collections.Generic;

using AddinExpress.MSO;
using AddinExpress.WD;

using Microsoft.Win32;
using System.Runtime.InteropServices;

using ZenraVik.Properties;

namespace ZenraVik
{
    [ProgId("ZenraVik.AddinModule")]
    [Guid("FDD8DCE9-5922-43EC-9A32-A66F019ADEDB")]
    public class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Maps each ribbon control to the TipoDocActivo flags under which it is enabled;
        /// ActualizarVisibilidadRibbon only touches controls listed here, so the database boxes,
        /// dialog launchers and cajetín menu items keep their designer state.
        /// </summary>
        private Dictionary<IADXRibbonComponent, TipoDocActivo> ControlesVisibilidad;

        private ADXRibbonTab adxRibbonTab;
        private ADXRibbonGroup adxRibbonGroupVariables;
        private ADXRibbonButton btFormulas;
        private ADXRibbonGroup adxRibbonGroupImagenes;
        private ADXRibbonButton btImagenes;
        private ADXRibbonGroup adxRibbonGroupEnumeraciones;
        private ADXRibbonButton btEnumeraciones;
        private ADXRibbonButton btCodigoBarras;
        private ADXRibbonGroup adxRibbonGroupConfiguracion;
        private ADXRibbonButton btCnSQL;
        private ADXRibbonSeparator adxRibbonSeparator1;
        private ADXRibbonButton btParametros;
        private ADXRibbonGroup adxRibbonGroupTALNENIX;
        private ADXRibbonButton btCreditos;
        private ImageList imageList;
        private ADXRibbonSeparator adxRibbonSeparator3;
        private ADXRibbonSeparator adxRibbonSeparator2;
        private ADXWordTaskPanesManager PanelManager;
        private ADXWordTaskPanesCollectionItem ItemVariables;
        private ADXWordTaskPanesCollectionItem ItemFormulas;
        private ADXWordAppEvents adxWordEvents;
        private ADXRibbonGroup adxRibbonGroup1;
        private ADXRibbonEditBox txEntorno;
        private ADXRibbonButton btVariables;
        private ADXRibbonButton btAgregarFormula;
        private ADXRibbonEditBox txCodPlantilla;
        private ADXRibbonEditBox txIdioma;
        private ADXRibbonButton btRefrescar;
        private ADXRibbonButton btPlantilla;
        private ADXWordTaskPanesCollectionItem ItemPlantilla;
        private ADXRibbonSeparator adxRibbonSeparator5;
        private ADXRibbonButton btVerificar;
        private ADXRibbonSeparator adxRibbonSeparator4;
        private ADXRibbonSeparator adxRibbonSeparator6;
        private ADXRibbonSeparator adxRibbonSeparator7;
        private ADXRibbonDialogBoxLauncher adxRibbonDialogBoxLauncherBiblioteca;
        private ADXRibbonDialogBoxLauncher adxRibbonDialogBoxLauncherPlantilla;
        private ADXRibbonButton btAgregarCajetinEncabezadoPie;
        private ADXRibbonSeparator adxRibbonSeparator8;
        private ADXRibbonSeparator adxRibbonSeparator9;
        private ADXRibbonEditBox adxRibbonDB_Servidor;
        private ADXRibbonEditBox adxRibbonDB_BBDD;
        private ADXRibbonEditBox adxRibbonDB_Usuario;
        private ADXRibbonSplitButton btAgregarCajetin;
        private ADXRibbonMenu mnAgregarCajetin;
        private ADXRibbonButton btAgregarCajetinPosicionCursor;

        private IContainer components;

        public AddinModule()
            : base()
        {
            
            // Called before anything below reads Global.
            Configuracion.CargarConfiguracion();
            
            if (Global.IdiomaUsuario != null)
            {
                // Set before InitializeComponent because ApplyResources without an explicit
                // culture uses CurrentUICulture, so captions load in this language.
                Thread.CurrentThread.CurrentUICulture = Global.IdiomaUsuario;
            }
            
            Application.EnableVisualStyles();

            InitializeComponent();

            // Subscribed only after InitializeComponent, since the handler writes to the database
            // edit boxes that it creates.
            Global.ConexionSQLChanged += Global_ConexionSQLChanged;
            //Se realiza empujoncito al principio con conexióSQL por defecto, para que haga visibles los componentes.
            Global_ConexionSQLChanged(Global.ConexionSQL);
            
            // Keys are fields assigned by InitializeComponent; Add throws on a duplicate key, so
            // each control may be listed once.
            ControlesVisibilidad = new Dictionary<IADXRibbonComponent, TipoDocActivo>();

            //Componentes activos en plantilla. La combinación de bits (1 y 2) hace que sea activo en un documento y en una plantilla
            ControlesVisibilidad.Add(btVariables, TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btFormulas, TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btAgregarFormula, TipoDocActivo.Plantilla);
            // Flags are combined with OR and later tested with AND, so this split button is
            // enabled for both documents and templates.
            ControlesVisibilidad.Add(btAgregarCajetin, TipoDocActivo.Documento | TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btPlantilla, TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btVerificar, TipoDocActivo.Plantilla);
            //Debería ser plantilla pero por no hacer otro comprobacion se deja como documento.
            ControlesVisibilidad.Add(btImagenes, TipoDocActivo.Documento | TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btEnumeraciones, TipoDocActivo.Documento | TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btCodigoBarras, TipoDocActivo.Documento | TipoDocActivo.Plantilla);

            // For edit boxes the mask does not enable anything; it only decides whether their text
            // is kept or cleared.
            ControlesVisibilidad.Add(txEntorno, TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(txCodPlantilla, TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(txIdioma, TipoDocActivo.Plantilla);

            ControlesVisibilidad.Add(btCnSQL, TipoDocActivo.Ninguno | TipoDocActivo.Documento | TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btRefrescar, TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btParametros, TipoDocActivo.Ninguno | TipoDocActivo.Documento | TipoDocActivo.Plantilla);
            ControlesVisibilidad.Add(btCreditos, TipoDocActivo.Ninguno | TipoDocActivo.Documento | TipoDocActivo.Plantilla);
        }

        /// <summary>
        /// Splits the connection string into database, server and user for display; any exception
        /// while parsing blanks all three boxes instead of reaching the caller.
        /// </summary>
        private void Global_ConexionSQLChanged(string conexionSQL)
        {
            try
            {
                DefConexionSQL oConSql = new DefConexionSQL(conexionSQL);
                adxRibbonDB_BBDD.Text = oConSql.DatabaseName;
                adxRibbonDB_Servidor.Text = oConSql.ServerName;
                adxRibbonDB_Usuario.Text = oConSql.UserName;
            }
            catch
            {
                adxRibbonDB_BBDD.Text       = "";
                adxRibbonDB_Servidor.Text   = "";
                adxRibbonDB_Usuario.Text    = "";
            }
        }
        /// <summary>
        /// Designer layout: one tab on the Word document ribbon holds six groups. Each Image value
        /// is an index into imageList, for example btCnSQL starts at 24 ("database_ok_32.png") and
        /// VerificarConexionBBDD switches it to 22 ("database_close_32.png") when the test fails.
        /// Cajetín's split button and both menu items share one click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTab = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.btVariables = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonSeparator6 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btFormulas = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonDialogBoxLauncherBiblioteca = new AddinExpress.MSO.ADXRibbonDialogBoxLauncher(this.components);
            this.adxRibbonGroupVariables = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.txEntorno = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.txCodPlantilla = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.txIdioma = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.adxRibbonSeparator4 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btPlantilla = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator5 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btVerificar = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator3 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btAgregarFormula = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonDialogBoxLauncherPlantilla = new AddinExpress.MSO.ADXRibbonDialogBoxLauncher(this.components);
            this.adxRibbonGroupImagenes = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.btImagenes = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator7 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btEnumeraciones = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator2 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btCodigoBarras = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator8 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btAgregarCajetin = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.mnAgregarCajetin = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.btAgregarCajetinPosicionCursor = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btAgregarCajetinEncabezadoPie = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupEnumeraciones = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonDB_Servidor = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.adxRibbonDB_BBDD = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.adxRibbonDB_Usuario = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.adxRibbonSeparator9 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btCnSQL = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator1 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btRefrescar = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupConfiguracion = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.btParametros = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupTALNENIX = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.btCreditos = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.PanelManager = new AddinExpress.WD.ADXWordTaskPanesManager(this.components);
            this.ItemVariables = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this.ItemFormulas = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this.ItemPlantilla = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this.adxWordEvents = new AddinExpress.MSO.ADXWordAppEvents(this.components);
            // 
            // adxRibbonTab
            // 
            resources.ApplyResources(this.adxRibbonTab, "adxRibbonTab");
            this.adxRibbonTab.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab.Controls.Add(this.adxRibbonGroupVariables);
            this.adxRibbonTab.Controls.Add(this.adxRibbonGroupImagenes);
            this.adxRibbonTab.Controls.Add(this.adxRibbonGroupEnumeraciones);
            this.adxRibbonTab.Controls.Add(this.adxRibbonGroupConfiguracion);
            this.adxRibbonTab.Controls.Add(this.adxRibbonGroupTALNENIX);
            this.adxRibbonTab.Id = "adxRibbonTab_20b4c6abac5a405b818070025fcb3a57";
            this.adxRibbonTab.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonGroup1
            // 
            resources.ApplyResources(this.adxRibbonGroup1, "adxRibbonGroup1");
            this.adxRibbonGroup1.Controls.Add(this.btVariables);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonSeparator6);
            this.adxRibbonGroup1.Controls.Add(this.btFormulas);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonDialogBoxLauncherBiblioteca);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_d03d1de71711443cb8ea7d7465d5c765";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btVariables
            // 
            resources.ApplyResources(this.btVariables, "btVariables");
            this.btVariables.Id = "adxRibbonButton_a545681b9281428ca1b94552fc95c9e5";
            this.btVariables.Image = 11;
            this.btVariables.ImageList = this.imageList;
            this.btVariables.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btVariables.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btVariables.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btVariables.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btVariables_OnClick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "TALNENIX3D_82.png");
            this.imageList.Images.SetKeyName(1, "talnenixIcon.png");
            this.imageList.Images.SetKeyName(2, "abacus_48.gif");
            this.imageList.Images.SetKeyName(3, "qrcodemauweb.png");
            this.imageList.Images.SetKeyName(4, "blackboard_48.gif");
            this.imageList.Images.SetKeyName(5, "blacklist_48.gif");
            this.imageList.Images.SetKeyName(6, "connect_to_database_48.gif");
            this.imageList.Images.SetKeyName(7, "paint_48.gif");
            this.imageList.Images.SetKeyName(8, "gear_ok_128.png");
            this.imageList.Images.SetKeyName(9, "running_process_48.gif");
            this.imageList.Images.SetKeyName(10, "running_process_config_48.gif");
            this.imageList.Images.SetKeyName(11, "Panel0.ico");
            this.imageList.Images.SetKeyName(12, "Códigos de Barras.ico");
            this.imageList.Images.SetKeyName(13, "Panel1.ico");
            this.imageList.Images.SetKeyName(14, "Enumeraciones.ico");
            this.imageList.Images.SetKeyName(15, "Imagenes.ico");
            this.imageList.Images.SetKeyName(16, "Panel2.ico");
            this.imageList.Images.SetKeyName(17, "blackboard_add_48.gif");
            this.imageList.Images.SetKeyName(18, "database_refresh_48.gif");
            this.imageList.Images.SetKeyName(19, "document_48.gif");
            this.imageList.Images.SetKeyName(20, "document_ok_48.gif");
            this.imageList.Images.SetKeyName(21, "gestion_idiomas.png");
            this.imageList.Images.SetKeyName(22, "database_close_32.png");
            this.imageList.Images.SetKeyName(23, "database_config_32.png");
            this.imageList.Images.SetKeyName(24, "database_ok_32.png");
            this.imageList.Images.SetKeyName(25, "database_refresh_32.png");
            this.imageList.Images.SetKeyName(26, "check_add_32.png");
            // 
            // adxRibbonSeparator6
            // 
            this.adxRibbonSeparator6.Id = "adxRibbonSeparator_4ad9840bec26489f96484731865c3349";
            this.adxRibbonSeparator6.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btFormulas
            // 
            resources.ApplyResources(this.btFormulas, "btFormulas");
            this.btFormulas.Enabled = false;
            this.btFormulas.Id = "adxRibbonButton_34fb11eb87864d3f97292b5b70f02d26";
            this.btFormulas.Image = 4;
            this.btFormulas.ImageList = this.imageList;
            this.btFormulas.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btFormulas.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btFormulas.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btFormulas.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btFormulas_OnClick);
            // 
            // adxRibbonDialogBoxLauncherBiblioteca
            // 
            this.adxRibbonDialogBoxLauncherBiblioteca.Id = "adxRibbonDialogBoxLauncher_0ade7eec2f054ac08381216e8eba64c3";
            this.adxRibbonDialogBoxLauncherBiblioteca.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonDialogBoxLauncherBiblioteca.OnAction += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonDialogBoxLauncherBiblioteca_OnAction);
            // 
            // adxRibbonGroupVariables
            // 
            resources.ApplyResources(this.adxRibbonGroupVariables, "adxRibbonGroupVariables");
            this.adxRibbonGroupVariables.Controls.Add(this.txEntorno);
            this.adxRibbonGroupVariables.Controls.Add(this.txCodPlantilla);
            this.adxRibbonGroupVariables.Controls.Add(this.txIdioma);
            this.adxRibbonGroupVariables.Controls.Add(this.adxRibbonSeparator4);
            this.adxRibbonGroupVariables.Controls.Add(this.btPlantilla);
            this.adxRibbonGroupVariables.Controls.Add(this.adxRibbonSeparator5);
            this.adxRibbonGroupVariables.Controls.Add(this.btVerificar);
            this.adxRibbonGroupVariables.Controls.Add(this.adxRibbonSeparator3);
            this.adxRibbonGroupVariables.Controls.Add(this.btAgregarFormula);
            this.adxRibbonGroupVariables.Controls.Add(this.adxRibbonDialogBoxLauncherPlantilla);
            this.adxRibbonGroupVariables.Id = "adxRibbonGroup_044782918e40444dba7200e527315270";
            this.adxRibbonGroupVariables.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupVariables.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // txEntorno
            // 
            resources.ApplyResources(this.txEntorno, "txEntorno");
            this.txEntorno.Enabled = false;
            this.txEntorno.Id = "adxRibbonEditBox_3d81d0d3f4224f0fbad0e7929b0e7c93";
            this.txEntorno.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.txEntorno.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // txCodPlantilla
            // 
            resources.ApplyResources(this.txCodPlantilla, "txCodPlantilla");
            this.txCodPlantilla.Enabled = false;
            this.txCodPlantilla.Id = "adxRibbonEditBox_9e66bb368dbc475ca444685b66df7cca";
            this.txCodPlantilla.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.txCodPlantilla.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // txIdioma
            // 
            resources.ApplyResources(this.txIdioma, "txIdioma");
            this.txIdioma.Enabled = false;
            this.txIdioma.Id = "adxRibbonEditBox_19da36356e424929a0fae789246659eb";
            this.txIdioma.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.txIdioma.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonSeparator4
            // 
            this.adxRibbonSeparator4.Id = "adxRibbonSeparator_7e6cd66b71444ae3aacd616030c483a4";
            this.adxRibbonSeparator4.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btPlantilla
            // 
            resources.ApplyResources(this.btPlantilla, "btPlantilla");
            this.btPlantilla.Enabled = false;
            this.btPlantilla.Id = "adxRibbonButton_afb039d51c754af592c29b024d146b9d";
            this.btPlantilla.Image = 19;
            this.btPlantilla.ImageList = this.imageList;
            this.btPlantilla.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btPlantilla.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btPlantilla.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btPlantilla.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btPlantilla_OnClick);
            // 
            // adxRibbonSeparator5
            // 
            this.adxRibbonSeparator5.Id = "adxRibbonSeparator_38db5409b1f849ffb96675b2e705313d";
            this.adxRibbonSeparator5.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btVerificar
            // 
            resources.ApplyResources(this.btVerificar, "btVerificar");
            this.btVerificar.Enabled = false;
            this.btVerificar.Id = "adxRibbonButton_574f5a63b356410ca40a000a842a4ffc";
            this.btVerificar.Image = 20;
            this.btVerificar.ImageList = this.imageList;
            this.btVerificar.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btVerificar.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btVerificar.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btVerificar.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btVerificar_OnClick);
            // 
            // adxRibbonSeparator3
            // 
            this.adxRibbonSeparator3.Id = "adxRibbonSeparator_b9f6f779c495461bba82ad2b51fb5786";
            this.adxRibbonSeparator3.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btAgregarFormula
            // 
            resources.ApplyResources(this.btAgregarFormula, "btAgregarFormula");
            this.btAgregarFormula.Enabled = false;
            this.btAgregarFormula.Id = "adxRibbonButton_33fa8f8a08b3401b811b7c048346d547";
            this.btAgregarFormula.Image = 17;
            this.btAgregarFormula.ImageList = this.imageList;
            this.btAgregarFormula.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btAgregarFormula.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btAgregarFormula.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btAgregarFormula.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btAgregarFormula_OnClick);
            // 
            // adxRibbonDialogBoxLauncherPlantilla
            // 
            this.adxRibbonDialogBoxLauncherPlantilla.Id = "adxRibbonDialogBoxLauncher_2eb9223fbc4c4271b4fc394986d715fd";
            this.adxRibbonDialogBoxLauncherPlantilla.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonDialogBoxLauncherPlantilla.OnAction += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonDialogBoxLauncherPlantilla_OnAction);
            // 
            // adxRibbonGroupImagenes
            // 
            resources.ApplyResources(this.adxRibbonGroupImagenes, "adxRibbonGroupImagenes");
            this.adxRibbonGroupImagenes.Controls.Add(this.btImagenes);
            this.adxRibbonGroupImagenes.Controls.Add(this.adxRibbonSeparator7);
            this.adxRibbonGroupImagenes.Controls.Add(this.btEnumeraciones);
            this.adxRibbonGroupImagenes.Controls.Add(this.adxRibbonSeparator2);
            this.adxRibbonGroupImagenes.Controls.Add(this.btCodigoBarras);
            this.adxRibbonGroupImagenes.Controls.Add(this.adxRibbonSeparator8);
            this.adxRibbonGroupImagenes.Controls.Add(this.btAgregarCajetin);
            this.adxRibbonGroupImagenes.Id = "adxRibbonGroup_7c0b24cf5b3146e3ae14890bcbe16d70";
            this.adxRibbonGroupImagenes.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupImagenes.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btImagenes
            // 
            resources.ApplyResources(this.btImagenes, "btImagenes");
            this.btImagenes.Id = "adxRibbonButton_0420e05e56ba49d5ab97c8953f95eed7";
            this.btImagenes.Image = 7;
            this.btImagenes.ImageList = this.imageList;
            this.btImagenes.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btImagenes.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btImagenes.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btImagenes.Tag = 8;
            this.btImagenes.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btImagenes_OnClick);
            // 
            // adxRibbonSeparator7
            // 
            this.adxRibbonSeparator7.Id = "adxRibbonSeparator_699ea4cff91f4ea589c45817e92821c5";
            this.adxRibbonSeparator7.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btEnumeraciones
            // 
            resources.ApplyResources(this.btEnumeraciones, "btEnumeraciones");
            this.btEnumeraciones.Id = "adxRibbonButton_1556254d67384078af970d4e096cc2db";
            this.btEnumeraciones.Image = 5;
            this.btEnumeraciones.ImageList = this.imageList;
            this.btEnumeraciones.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btEnumeraciones.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btEnumeraciones.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btEnumeraciones.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btEnumeraciones_OnClick);
            // 
            // adxRibbonSeparator2
            // 
            this.adxRibbonSeparator2.Id = "adxRibbonSeparator_1bff66c2278e40388f551026b184c572";
            this.adxRibbonSeparator2.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btCodigoBarras
            // 
            resources.ApplyResources(this.btCodigoBarras, "btCodigoBarras");
            this.btCodigoBarras.Id = "adxRibbonButton_075fc347d7744c44844c84eb79f41621";
            this.btCodigoBarras.Image = 3;
            this.btCodigoBarras.ImageList = this.imageList;
            this.btCodigoBarras.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btCodigoBarras.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btCodigoBarras.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btCodigoBarras.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btCodigoBarras_OnClick);
            // 
            // adxRibbonSeparator8
            // 
            this.adxRibbonSeparator8.Id = "adxRibbonSeparator_04e14bf7b2364765bf21f715d56659c7";
            this.adxRibbonSeparator8.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btAgregarCajetin
            // 
            resources.ApplyResources(this.btAgregarCajetin, "btAgregarCajetin");
            this.btAgregarCajetin.Controls.Add(this.mnAgregarCajetin);
            this.btAgregarCajetin.Enabled = false;
            this.btAgregarCajetin.Id = "adxRibbonSplitButton_47fcb184ef5149d69113e68a8f4805f4";
            this.btAgregarCajetin.Image = 26;
            this.btAgregarCajetin.ImageList = this.imageList;
            this.btAgregarCajetin.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btAgregarCajetin.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btAgregarCajetin.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btAgregarCajetin.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btAgregarCajetin_OnClick);
            // 
            // mnAgregarCajetin
            // 
            resources.ApplyResources(this.mnAgregarCajetin, "mnAgregarCajetin");
            this.mnAgregarCajetin.Controls.Add(this.btAgregarCajetinPosicionCursor);
            this.mnAgregarCajetin.Controls.Add(this.btAgregarCajetinEncabezadoPie);
            this.mnAgregarCajetin.Id = "adxRibbonMenu_5ee73aa4c0bd4022b616eeed4d9b9aac";
            this.mnAgregarCajetin.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnAgregarCajetin.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btAgregarCajetinPosicionCursor
            // 
            resources.ApplyResources(this.btAgregarCajetinPosicionCursor, "btAgregarCajetinPosicionCursor");
            this.btAgregarCajetinPosicionCursor.Id = "adxRibbonButton_0a2672e1cc2c46099c3fb863c53a7fb2";
            this.btAgregarCajetinPosicionCursor.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btAgregarCajetinPosicionCursor.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btAgregarCajetinPosicionCursor.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btAgregarCajetin_OnClick);
            // 
            // btAgregarCajetinEncabezadoPie
            // 
            resources.ApplyResources(this.btAgregarCajetinEncabezadoPie, "btAgregarCajetinEncabezadoPie");
            this.btAgregarCajetinEncabezadoPie.Id = "adxRibbonButton_b2c783c140ef4500a9bafd138df16636";
            this.btAgregarCajetinEncabezadoPie.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btAgregarCajetinEncabezadoPie.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btAgregarCajetinEncabezadoPie.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btAgregarCajetinEncabezadoPie.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btAgregarCajetin_OnClick);
            // 
            // adxRibbonGroupEnumeraciones
            // 
            resources.ApplyResources(this.adxRibbonGroupEnumeraciones, "adxRibbonGroupEnumeraciones");
            this.adxRibbonGroupEnumeraciones.Controls.Add(this.adxRibbonDB_Servidor);
            this.adxRibbonGroupEnumeraciones.Controls.Add(this.adxRibbonDB_BBDD);
            this.adxRibbonGroupEnumeraciones.Controls.Add(this.adxRibbonDB_Usuario);
            this.adxRibbonGroupEnumeraciones.Controls.Add(this.adxRibbonSeparator9);
            this.adxRibbonGroupEnumeraciones.Controls.Add(this.btCnSQL);
            this.adxRibbonGroupEnumeraciones.Controls.Add(this.adxRibbonSeparator1);
            this.adxRibbonGroupEnumeraciones.Controls.Add(this.btRefrescar);
            this.adxRibbonGroupEnumeraciones.Id = "adxRibbonGroup_38c76219238341349567f237ff4c8bd5";
            this.adxRibbonGroupEnumeraciones.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupEnumeraciones.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonDB_Servidor
            // 
            resources.ApplyResources(this.adxRibbonDB_Servidor, "adxRibbonDB_Servidor");
            this.adxRibbonDB_Servidor.Enabled = false;
            this.adxRibbonDB_Servidor.Id = "adxRibbonEditBox_793ca5e3479e47718768fee9b1e93924";
            this.adxRibbonDB_Servidor.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonDB_Servidor.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonDB_BBDD
            // 
            resources.ApplyResources(this.adxRibbonDB_BBDD, "adxRibbonDB_BBDD");
            this.adxRibbonDB_BBDD.Enabled = false;
            this.adxRibbonDB_BBDD.Id = "adxRibbonEditBox_f0b685233b77495190ffe8d52ae40b42";
            this.adxRibbonDB_BBDD.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonDB_BBDD.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonDB_Usuario
            // 
            resources.ApplyResources(this.adxRibbonDB_Usuario, "adxRibbonDB_Usuario");
            this.adxRibbonDB_Usuario.Enabled = false;
            this.adxRibbonDB_Usuario.Id = "adxRibbonEditBox_063a91e1c66e492484f973e69c609f12";
            this.adxRibbonDB_Usuario.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonDB_Usuario.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonSeparator9
            // 
            this.adxRibbonSeparator9.Id = "adxRibbonSeparator_622f3d18c6474cf2a7ac77ec29d01603";
            this.adxRibbonSeparator9.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btCnSQL
            // 
            resources.ApplyResources(this.btCnSQL, "btCnSQL");
            this.btCnSQL.Id = "adxRibbonButton_541349be43b74580bd7add3ab659b575";
            this.btCnSQL.Image = 24;
            this.btCnSQL.ImageList = this.imageList;
            this.btCnSQL.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btCnSQL.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btCnSQL.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btCnSQL.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btCnSQL_OnClick);
            // 
            // adxRibbonSeparator1
            // 
            this.adxRibbonSeparator1.Id = "adxRibbonSeparator_96cc9de82a004f2b865167684d641b30";
            this.adxRibbonSeparator1.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btRefrescar
            // 
            resources.ApplyResources(this.btRefrescar, "btRefrescar");
            this.btRefrescar.Enabled = false;
            this.btRefrescar.Id = "adxRibbonButton_934e9261f59d4ab58001a54f4d74a055";
            this.btRefrescar.Image = 25;
            this.btRefrescar.ImageList = this.imageList;
            this.btRefrescar.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btRefrescar.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btRefrescar.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btRefrescar.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btRefrescar_OnClick);
            // 
            // adxRibbonGroupConfiguracion
            // 
            resources.ApplyResources(this.adxRibbonGroupConfiguracion, "adxRibbonGroupConfiguracion");
            this.adxRibbonGroupConfiguracion.Controls.Add(this.btParametros);
            this.adxRibbonGroupConfiguracion.Id = "adxRibbonGroup_ae5c376bc092456bb967e5cb858a2e9b";
            this.adxRibbonGroupConfiguracion.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupConfiguracion.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btParametros
            // 
            resources.ApplyResources(this.btParametros, "btParametros");
            this.btParametros.Id = "adxRibbonButton_de58e9f2aff148199a339c70479fe5ef";
            this.btParametros.Image = 10;
            this.btParametros.ImageList = this.imageList;
            this.btParametros.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btParametros.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btParametros.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btParametros.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btParametros_OnClick);
            // 
            // adxRibbonGroupTALNENIX
            // 
            resources.ApplyResources(this.adxRibbonGroupTALNENIX, "adxRibbonGroupTALNENIX");
            this.adxRibbonGroupTALNENIX.Controls.Add(this.btCreditos);
            this.adxRibbonGroupTALNENIX.Id = "adxRibbonGroup_9ea13815df7842bcbf7c3204e6f57a3c";
            this.adxRibbonGroupTALNENIX.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupTALNENIX.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // btCreditos
            // 
            resources.ApplyResources(this.btCreditos, "btCreditos");
            this.btCreditos.Id = "adxRibbonButton_34760f97c19c4a26ae236e7875967c6e";
            this.btCreditos.Image = 1;
            this.btCreditos.ImageList = this.imageList;
            this.btCreditos.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btCreditos.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.btCreditos.ShowCaption = false;
            this.btCreditos.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.btCreditos.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btCreditos_OnClick);
            // 
            // PanelManager
            // 
            this.PanelManager.Items.AddRange(new AddinExpress.WD.ADXWordTaskPanesCollectionItem[] {
            this.ItemVariables,
            this.ItemFormulas,
            this.ItemPlantilla});
            this.PanelManager.SetOwner(this);
            // 
            // ItemVariables
            // 
            this.ItemVariables.AllowedDropPositions = ((AddinExpress.WD.ADXWordAllowedDropPositions)((AddinExpress.WD.ADXWordAllowedDropPositions.Bottom 
            | AddinExpress.WD.ADXWordAllowedDropPositions.Right)));
            this.ItemVariables.AlwaysShowHeader = true;
            this.ItemVariables.CloseButton = true;
            this.ItemVariables.Enabled = false;
            this.ItemVariables.IsDragDropAllowed = true;
            this.ItemVariables.Position = AddinExpress.WD.ADXWordTaskPanePosition.Right;
            this.ItemVariables.Tag = "Variables";
            this.ItemVariables.TaskPaneClassName = "ZenraVik.WordPanelVariables";
            // 
            // ItemFormulas
            // 
            this.ItemFormulas.AllowedDropPositions = ((AddinExpress.WD.ADXWordAllowedDropPositions)((AddinExpress.WD.ADXWordAllowedDropPositions.Bottom 
            | AddinExpress.WD.ADXWordAllowedDropPositions.Right)));
            this.ItemFormulas.AlwaysShowHeader = true;
            this.ItemFormulas.CloseButton = true;
            this.ItemFormulas.Enabled = false;
            this.ItemFormulas.IsDragDropAllowed = true;
            this.ItemFormulas.Position = AddinExpress.WD.ADXWordTaskPanePosition.Right;
            this.ItemFormulas.Tag = "Formulas";
            this.ItemFormulas.TaskPaneClassName = "ZenraVik.WordPanelFormulas";
            // 
            // ItemPlantilla
            // 
            this.ItemPlantilla.AllowedDropPositions = ((AddinExpress.WD.ADXWordAllowedDropPositions)((AddinExpress.WD.ADXWordAllowedDropPositions.Bottom 
            | AddinExpress.WD.ADXWordAllowedDropPositions.Right)));
            this.ItemPlantilla.AlwaysShowHeader = true;
            this.ItemPlantilla.CloseButton = true;
            this.ItemPlantilla.Enabled = false;
            this.ItemPlantilla.IsDragDropAllowed = true;
            this.ItemPlantilla.Position = AddinExpress.WD.ADXWordTaskPanePosition.Bottom;
            this.ItemPlantilla.Tag = "De esta plantilla";
            this.ItemPlantilla.TaskPaneClassName = "ZenraVik.WordPanelPlantilla";
            // 
            // adxWordEvents
            // 
            this.adxWordEvents.DocumentBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordEvents_DocumentBeforeClose);
            this.adxWordEvents.DocumentChange += new System.EventHandler(this.adxWordEvents_DocumentChange);
            this.adxWordEvents.DocumentOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordEvents_DocumentOpen);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnTaskPaneAfterCreate += new AddinExpress.MSO.ADXTaskPaneAfterCreate_EventHandler(this.AddinModule_OnTaskPaneAfterCreate);

        }

        // Get my IContainer interface implementation
        public override IContainer GetContainer()
        {
            // Creates the container lazily so callers get a non-null IContainer even before
            // InitializeComponent runs.
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        /// <summary>
        /// COM registration hook; the framework registration is delegated to Add-in Express.
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        /// <summary>
        /// COM unregistration counterpart of AddinRegister.
        /// </summary>
        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        // Do not reference any UI elements in the UninstallControls method
        // Use the AddinFinalize event instead
        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        // Current instance of the connect class
        public static AddinModule CurrentInstance
        {
            // The as cast yields null when the running module is not this class.
            get { return (ADXAddinModule.CurrentInstance as AddinModule); }
        }

        public Microsoft.Office.Interop.Word._Application WordApp
        {
            // Null when the host object is not a Word application.
            get { return this.HostApplication as Microsoft.Office.Interop.Word._Application; }
        }

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            // Links the pane manager to Global before any document event can call the Global panel
            // methods.
            AsociarElementos();
            if (HostMajorVersion >= 15) //Word 2013 (x64) 15.0 (lowercase anomalia ms)
            {
                adxRibbonTab.Caption = adxRibbonTab.Caption.ToUpper();
            }
            // Wired in code rather than by the designer, so selection tracking starts only after
            // initialization.
            adxWordEvents.WindowSelectionChange += adxWordEvents_WindowSelectionChange;
        }

        /// <summary>
        /// Keeps the template pane's tree in step with the cursor by selecting the first field
        /// found from the selection start.
        /// </summary>
        private void adxWordEvents_WindowSelectionChange(object sender, object hostObj)
        {
            WordPanelPlantilla oPanelPlantilla = Global.GetPanel( TipoWordPanel.Plantilla ) as WordPanelPlantilla;
            // Nothing to select when the template pane has not been created.
            if (oPanelPlantilla == null)
                return;

            var lField = Global.ListaFieldsSeccionActiva(Global.WordApp.Selection.Start).ToList();
            // An empty field list leaves the current tree selection unchanged.
            if (lField.Count > 0)
            {
                oPanelPlantilla.SeleccionarNodo(lField[0]);
            }
        }
        
        /// <summary>
        /// Hands PanelManager and imageList to Global.EnlazarControlPaneles; called from
        /// AddinInitialize.
        /// </summary>
        public void AsociarElementos()
        {
            Global.EnlazarControlPaneles(PanelManager, imageList);
        }

        

        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            // Persists the configuration when the add-in unloads.
            Configuracion.SalvarConfiguracion();
        }

        /// <summary>
        /// Applies the current Global.TipoDocActivo to every control in ControlesVisibilidad.
        /// </summary>
        private void ActualizarVisibilidadRibbon()
        {
            foreach (var kv in ControlesVisibilidad)
            {
                // Example: with TipoDocActivo = Documento, btAgregarCajetin (Documento |
                // Plantilla) gives a non-zero AND and is enabled, while btVariables (Plantilla
                // alone) gives zero and is disabled.
                bool blVisible = (Global.TipoDocActivo & kv.Value) > 0;//Solo mostramos los controles de plantillas en plantillas.
                
                if (kv.Key is ADXRibbonEditBox)
                {
                    kv.Key.Enabled = false; //Los textbox se pintan igual en enabled a true o false, por tanto como no son editables siempre los pongo a false.
                    if (!blVisible)
                    {
                        // Clearing stops template values such as code or language from lingering
                        // after switching to a non-template.
                        kv.Key.Text = "";
                    }
                }
                else
                {
                    kv.Key.Enabled = blVisible;
                }
            }
        }

        /// <summary>
        /// Tests the database and reflects the result in btCnSQL's icon; returns whether the
        /// connection works.
        /// </summary>
        public bool VerificarConexionBBDD()
        {
            bool blMostrarMsg = Global.ConexionRota;
            bool blConexionOk = BBDD.TestConexion();
            if (!blConexionOk)
            {
                btCnSQL.Image = 22;    
                // The message is skipped when Global.ConexionRota was already true before this
                // test, so a connection already known to be broken does not prompt again.
                if (!blMostrarMsg)
                {
                    MessageBox.Show( AddinModule_Resources.Se_ha_producido_un_error_con_la_BBDD_Revise_su_configuracion);
                }
            }
            else
            {
                btCnSQL.Image = 24;
            }
            return blConexionOk;
        }
        
        /// <summary>
        /// Syncs against the active document, or against null when no document is open.
        /// </summary>
        private void SincronizarEstadoPlugIn()
        {
            if (Global.HayDocumentoActivo)
            {
                SincronizarEstadoPlugIn(Global.WordApp.ActiveDocument);
            }
            else
            {
                SincronizarEstadoPlugIn(null);
            }
        }
        
        //Enfoque creado para la documentopen mejorable por otro enfoque de incorporar un handler en activedocument
        //al no ser una solucion generica.
        //Solucion empleada porque en documentopen el internal no da el documento activo
        //Se pierde la capacidad para los docu nuevos que no pasan por documento y por tanto actualiza el ribbon
        private object ObjetoSincronizado;
        /// <summary>
        /// While false, the next sync runs even for the same object; btCnSQL_OnClick clears it to
        /// force a reload after changing the database.
        /// </summary>
        private bool ObjetoSincronizadoInicializado;

       

        /// <summary>
        /// Skips work when called again for the object synced last time. On the very first call
        /// both sender and ObjetoSincronizado may be null, and the false initialized flag is what
        /// lets that call through.
        /// </summary>
        private void SincronizarEstadoPlugIn(object sender)
        {
            //Para no sincronizar el mismo documento
            if (ObjetoSincronizado == sender && ObjetoSincronizadoInicializado)
                return;
            else if(!ObjetoSincronizadoInicializado)
                ObjetoSincronizadoInicializado = true;

            ObjetoSincronizado = sender;

            // Cleared before the database test, so a failed test or a plain document leaves no
            // template active.
            Global.PlantillaActiva = null;
            bool blConexionSQLOk = VerificarConexionBBDD();
                
            // A failed connection falls to the else branch and sets Ninguno even when a document
            // is open.
            if (Global.HayDocumentoActivo && blConexionSQLOk)
            {
                //Si es un documento
                string strPlantilla = Global.DocGetCustomProperty(("talnenixPlantilla")) as String;
                if (strPlantilla != null)
                {
                    string strNumeroTramite = Global.DocGetCustomProperty(("talnenixNumeroTramite")) as String;
                    // A document is treated as a template only when it has talnenixPlantilla and
                    // talnenixNumeroTramite equals "--"; any other tramite value keeps it a plain
                    // document.
                    if (strNumeroTramite != null && strNumeroTramite == "--")
                    {
                        // Convert.ToInt16 turns a missing (null) property into 0 and throws on
                        // non-numeric text.
                        short intIDIdiomaDoc = Convert.ToInt16(Global.DocGetCustomProperty(("talnenixIDIdiomaDoc")) as String);
                        Global.PlantillaActiva = BBDD.ObtenerPlantillaByCodigo(strPlantilla, intIDIdiomaDoc);
                    }
                }

                if (Global.PlantillaActiva == null)
                {
                    Global.TipoDocActivo = TipoDocActivo.Documento;
                    // Disables only panes that already have an instance; panes never created stay
                    // as they are.
                    foreach (ADXWordTaskPanesCollectionItem oPanelWeb in PanelManager.Items)
                    {
                        if (oPanelWeb.CurrentTaskPaneInstance != null)
                        {
                            oPanelWeb.Enabled = false;
                        }
                    }
                }
                else
                {
                    Global.TipoDocActivo = TipoDocActivo.Plantilla;
                    // Lists are loaded before the text boxes are filled and panes are opened, so
                    // panes built below see current data.
                    CargarListasVariablesFormulasYPlantilla();

                    // Entorno is used as an index into StrEntorno, so each Entorno value must have
                    // a matching entry there.
                    txEntorno.Text = Global.StrEntorno[Global.PlantillaActiva.Entorno];
                    txCodPlantilla.Text = Global.PlantillaActiva.Codigo;
                    txIdioma.Text = Global.PlantillaActiva.txIdioma;
                    // Reopens panes according to the flags captured in DocumentBeforeClose,
                    // skipping any that are already loaded.
                    if (Global.PanelFormulasVisibleAlInicio && !Global.EstaPanelCargado(TipoWordPanel.Formulas))
                    {
                        Global.ActivarPanel(TipoWordPanel.Formulas);
                    }

                    if (Global.PanelPlantillaVisibleAlInicio && !Global.EstaPanelCargado(TipoWordPanel.Plantilla))
                    {
                        Global.ActivarPanel(TipoWordPanel.Plantilla);
                    }

                    if (Global.PanelVariablesVisibleAlInicio && !Global.EstaPanelCargado(TipoWordPanel.Variables))
                    {
                        Global.ActivarPanel(TipoWordPanel.Variables);
                    }
                }
            }
            else
            {
                Global.TipoDocActivo = TipoDocActivo.Ninguno;
                foreach (ADXWordTaskPanesCollectionItem oPanelWeb in PanelManager.Items)
                {
                    if (oPanelWeb.CurrentTaskPaneInstance != null)
                    {
                        oPanelWeb.Enabled = false;
                    }
                }
            }

            //Si la conexion salta o depèndiendo del estado de la plantilla.
            ActualizarVisibilidadRibbon();
            
        }


        private void adxWordEvents_DocumentChange(object sender, EventArgs e)
        {
            // Uses Word's active document, whereas DocumentOpen passes the opened object directly.
            SincronizarEstadoPlugIn();
        }

        void adxWordEvents_DocumentOpen(object sender, object hostObj)
        {
            SincronizarEstadoPlugIn(hostObj);
        }

        /// <summary>
        /// Refetches the template by code and language only to refresh Anotaciones; the four list
        /// loads run even when that fetch returns null.
        /// </summary>
        private void CargarListasVariablesFormulasYPlantilla()
        {
            Plantilla oPlantillaVariablesFormulas = BBDD.ObtenerPlantillaByCodigo(Global.PlantillaActiva.Codigo, Global.PlantillaActiva.IDIdiomaDoc); 
            if(oPlantillaVariablesFormulas != null)
            {
                Global.PlantillaActiva.Anotaciones = oPlantillaVariablesFormulas.Anotaciones;
            }

            BBDD.CargarListaVariables();
            BBDD.CargarListaFormulasB();
            BBDD.CargarListaFormulasP();
            BBDD.CargarListaVariablesP();
        }

        /// <summary>
        /// Reloads the lists, then asks each enabled pane to redraw through WordPanel.Refrescar.
        /// </summary>
        public void Refrescar()
        {
            CargarListasVariablesFormulasYPlantilla();

            for ( int i = 0; i < PanelManager.Items.Count; i++ )
            {
                if ( PanelManager.Items[i].Enabled )
                {
                    ( PanelManager.Items[i].CurrentTaskPaneInstance as WordPanel ).Refrescar();
                }
            }
        }
        #region Ventanas

        private void btCreditos_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            FormAcercaDe oFormAcercaDe = new FormAcercaDe();
            oFormAcercaDe.ShowDialog();
        }

        private void btCnSQL_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The dialog edits this parsed copy; the global string is replaced only when it
            // returns OK.
            DefConexionSQL oDefinicionSQL = new DefConexionSQL(Global.ConexionSQL);
            FormSelectDatabase oFormSelectDatabase = new FormSelectDatabase(oDefinicionSQL);
            if ( oFormSelectDatabase.ShowDialog() == DialogResult.OK )
            {
                Global.ConexionSQL = oDefinicionSQL.CadenaConexion;
                
                // Needed because the same document is still active and would otherwise be skipped
                // by the sync check.
                ObjetoSincronizadoInicializado = false;//Forzamos a que se vuelvan a cargar las plantillas en los paneles.
                SincronizarEstadoPlugIn();
            }
        }

        private void btVariables_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            Global.ActivarPanel(TipoWordPanel.Variables);
        }

        private void btFormulas_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            Global.ActivarPanel(TipoWordPanel.Formulas);
        }

        private void btPlantilla_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            Global.ActivarPanel(TipoWordPanel.Plantilla);
        }

        private void btAgregarFormula_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            var oFormInsertarFormula = new FormAgregarFormulas();
            if (oFormInsertarFormula.ShowDialog() == DialogResult.OK)
            {
                Global.DocAñadirMergeField(oFormInsertarFormula.FormulaActiva);
            }
        }

        private void btRefrescar_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            Refrescar();
        }

        /// <summary>
        /// Settings are copied into Global only when the dialog returns OK; Cancel leaves them
        /// unchanged.
        /// </summary>
        private void btParametros_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            FormConfiguracion oFormularioConfiguracion = new FormConfiguracion();
            if (oFormularioConfiguracion.ShowDialog() == DialogResult.OK)
            {
                Global.PonerTitulo = oFormularioConfiguracion.PonerTitulo;
                Global.SaltoLinea = oFormularioConfiguracion.SaltoLinea;
                Global.IdiomaUsuario = oFormularioConfiguracion.Idioma;
                Global.TextosCajetin = oFormularioConfiguracion.TextosCajetin;
            }
        }

        /// <summary>
        /// Errors from verification or the following refresh are shown to the user instead of
        /// propagating to the ribbon.
        /// </summary>
        private void btVerificar_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                BBDD.PlantillaVerificar();
                Refrescar();
            }
            catch(Exception ex)
            {
                ProcesarError(ex);
            }
        }

        /// <summary>
        /// Shows the exception message in an error box with a fixed, localized caption.
        /// </summary>
        private void ProcesarError(Exception ex)
        {
            MessageBox.Show(ex.Message, AddinModule_Resources.Se_ha_producido_un_error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); 
        }

        private void btCodigoBarras_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            FormAgregarCodigoBarras oFormBarCode = new FormAgregarCodigoBarras();
            oFormBarCode.ShowDialog();
        }

        private void btEnumeraciones_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            FormAgregarEnumerado oFormEnumeracion = new FormAgregarEnumerado();
            oFormEnumeracion.ShowDialog();
        }

        private void btImagenes_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            FormAgregarImagen frmPopupImagen=new FormAgregarImagen();
            frmPopupImagen.ShowDialog();
        }
        
        #endregion

        private void AddinModule_OnError(ADXErrorEventArgs e)
        {

        }

        //Cuando todos los eventos se han completado (inicializado)
        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {

        }

        private void AddinModule_OnTaskPaneAfterCreate(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control)
        {

        }

        /// <summary>
        /// Dialog launchers are not in ControlesVisibilidad, so they stay clickable and check the
        /// document type themselves.
        /// </summary>
        private void adxRibbonDialogBoxLauncherBiblioteca_OnAction(object sender, IRibbonControl control, bool pressed)
        {
            if ( Global.TipoDocActivo == TipoDocActivo.Plantilla)
            {
                Global.ActivarPanel( TipoWordPanel.Variables );
                Global.ActivarPanel( TipoWordPanel.Formulas );
            }
            else
            {
                MessageBox.Show( AddinModule_Resources.No_se_pueden_mostrar_los_paneles_de_variable_y_formulas_en_un_documento_que_no_es_una_plantilla, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
            }
        }

        private void adxRibbonDialogBoxLauncherPlantilla_OnAction(object sender, IRibbonControl control, bool pressed)
        {
            if (Global.TipoDocActivo == TipoDocActivo.Plantilla)
            {
                Global.ActivarPanel( TipoWordPanel.Plantilla );
            }
            else
            {
                MessageBox.Show( AddinModule_Resources.No_se_puede_mostrar_el_panel_de_plantilla_en_un_documento_que_no_es_una_plantilla, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
            }
        }

        /// <summary>
        /// Records which panes are enabled when a document closes; SincronizarEstadoPlugIn reads
        /// these flags to decide which panes to reopen for the next template.
        /// </summary>
        private void adxWordEvents_DocumentBeforeClose(object sender, ADXHostBeforeActionEventArgs e)
        {
            Global.PanelFormulasVisibleAlInicio = Global.EstaPanelHabilitado(TipoWordPanel.Formulas);
            Global.PanelPlantillaVisibleAlInicio = Global.EstaPanelHabilitado(TipoWordPanel.Plantilla);
            Global.PanelVariablesVisibleAlInicio = Global.EstaPanelHabilitado(TipoWordPanel.Variables);
        }

        /// <summary>
        /// Cajetin para mini formulario de recogida de datos de cajetin para censado acometida
        /// </summary>
        private void btAgregarCajetin_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                FormAgregarCaja popupEditarCajetin = new FormAgregarCaja();
                // Only the header/footer menu item yields false; the split button's main part and
                // the cursor menu item both insert at the cursor.
                popupEditarCajetin.PosicionActualCursor = sender == btAgregarCajetinEncabezadoPie ? false : true;

                popupEditarCajetin.ShowDialog();
            }
            catch (Exception oException)
            {
                // The exception message is used as both the text and the caption.
                MessageBox.Show(oException.Message, oException.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

       
    }

}
