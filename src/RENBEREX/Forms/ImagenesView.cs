/*
 * A user control that wraps a ListView of ImaViewItem rows with thumbnails, sortable by clicking
 * column headers. Items are added in step to ImgItems and to the large and small image lists, so
 * an item's position is also its thumbnail index. Column auto-sizing only runs in Details view.
 * When it is asked for in another view, a flag records it and the resize happens once View
 * switches to Details.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace RENBEREX.Forms
{
    internal partial class ImagenesView : UserControl
    {
        /// <summary>
        /// Kept aligned with both image lists: entry i has its thumbnail at index i.
        /// </summary>
        List<ImaViewItem> ImgItems = new List<ImaViewItem>();
        ImaViewColumnasOrden mColumnasOrden;
        bool mAutoAjustarColumnasPendiente;
        public ImagenesView()
        {
            InitializeComponent();
            mColumnasOrden = new ImaViewColumnasOrden();
            this.ImgListView.ListViewItemSorter = mColumnasOrden;
            this.ImgListView.MultiSelect = false;
            // Replaces the Details view set in the designer, so the control starts in large icons.
            this.ImgListView.View = View.LargeIcon;
            this.ImgListView.Columns.Add("Nombre");
            this.ImgListView.Columns.Add("Código");
            this.ImgListView.Columns.Add("Ruta");
            this.ImgListView.Columns.Add("Fecha");
            this.ImgListView.Columns.Add("Tamaño");
            this.ImgListView.Columns.Add("DPI");
            // Initial widths fit the header texts only, since there are no rows yet.
            this.ImgListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        /// <summary>
        /// Subscribers attach directly to the inner ListView's event.
        /// </summary>
        public event ListViewItemSelectionChangedEventHandler ItemSelectionChanged
        {
            add { this.ImgListView.ItemSelectionChanged += value; }
            remove { this.ImgListView.ItemSelectionChanged -= value; }
        }

        public ImaViewItem SelectedImaViewItem {
            get {
                // MultiSelect is off, so at most one index is selected; with no selection this
                // returns null.
                if (this.ImgListView.SelectedIndices.Count > 0) {
                    int indice = this.ImgListView.SelectedIndices[0];
                    return this.ImgListView.Items[indice].Tag as ImaViewItem;
                }
                return null;
            }
        }

        public Size TamañoImagenGrande {
            get {
                return ListaImagenesGrande.ImageSize;
            }
            set {
                ListaImagenesGrande.ImageSize = value;
            }
        }
        public Size TamañoImagenPequeña {
            get {
                return ListaImagenesPequeña.ImageSize;
            }
            set {
                ListaImagenesPequeña.ImageSize = value;
            }
        }


        public View View {
            get {
                return ImgListView.View;
            }
            // OnViewChange runs only on an actual change, which is when a pending column resize
            // gets applied.
            set {
                if (ImgListView.View != value) {
                    ImgListView.View = value;
                    OnViewChange(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resizing to content only matters in Details view; in any other view it is remembered for
        /// later.
        /// </summary>
        public void AutoAjustarColumnas()
        {
            if (View == View.Details) {
                this.ImgListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                mAutoAjustarColumnasPendiente = false;
            } else {
                mAutoAjustarColumnasPendiente = true;
            }
        }

        public void OnViewChange(object sender, EventArgs e) {
            if (View == View.Details && mAutoAjustarColumnasPendiente) {
                this.AutoAjustarColumnas();
            }
        }

        /// <summary>
        /// After the add, ImgItems.Count - 1 is the new item's position, and it matches the
        /// thumbnail just appended to each image list.
        /// </summary>
        void AddItem(ImaViewItem item, bool ajustarColumnasAlContenido) {
            this.ImgItems.Add(item);
            this.ListaImagenesGrande.Images.Add(item.Miniatura);
            this.ListaImagenesPequeña.Images.Add(item.Miniatura);
            this.ImgListView.Items.Add(item.GenerarListViewItem(ImgItems.Count - 1));
            if (ajustarColumnasAlContenido) {
                AutoAjustarColumnas();
            }
        }

        /// <summary>
        /// All four collections are emptied together so indices stay aligned for the next items.
        /// </summary>
        public void Clear() {
            this.ImgItems.Clear();
            this.ImgListView.Items.Clear();

            this.ListaImagenesGrande.Images.Clear();
            this.ListaImagenesPequeña.Images.Clear();
        }

        public void AddItem(ImaViewItem item) {
            this.AddItem(item, true);
        }

        /// <summary>
        /// Columns are resized once after the whole batch instead of once per item.
        /// </summary>
        public void AddItemRange(IEnumerable<ImaViewItem> coleccion) {
            foreach (ImaViewItem item in coleccion) {
                this.AddItem(item, false);
            }
            AutoAjustarColumnas();
        }

        /// <summary>
        /// Clicking the current column toggles the direction. From None or Descending it goes to
        /// Ascending. Clicking a different column sorts it ascending.
        /// </summary>
        private void ImgListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == mColumnasOrden.ColumnaIdx) {
                if (mColumnasOrden.Sentido == SortOrder.Ascending) {
                    mColumnasOrden.Sentido = SortOrder.Descending;
                } else {
                    mColumnasOrden.Sentido = SortOrder.Ascending;
                }
            } else {
                mColumnasOrden.ColumnaIdx = e.Column;
                mColumnasOrden.Sentido = SortOrder.Ascending;
            }

            // Sort reorders the rows using mColumnasOrden with its new settings.
            this.ImgListView.Sort();
        }
    }
}
