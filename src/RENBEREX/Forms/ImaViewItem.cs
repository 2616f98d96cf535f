/*
 * Holds an image's thumbnail and metadata and turns them into a ListView row and a tooltip. The
 * row's subitems follow the column order that ImagenesView sets up. Their texts use format strings
 * from the resources.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace RENBEREX.Forms
{
    internal class ImaViewItem
    {
        public int ID { get; set; }
        public string Codigo { get; set; }
        public Image Miniatura { get; set; }

        public string Nombre { get; set; }
        public string Descripcion { get; set; }

        public Size TamañoPixels { get; set; }
        public Size TamañoMM { get; set; }
        public int DpiX { get; set; }
        public int DpiY { get; set; }
        public PixelFormat PixelFormat { get; set; }

        public DateTime Fecha { get; set; }
        public string Ruta { get; set; }


        /// <summary>
        /// imgIndex picks this item's thumbnail from the view's image lists. The row's Tag points
        /// back to this item so the sorter and SelectedImaViewItem can reach it. Each subitem's Tag
        /// keeps the raw value behind its displayed text.
        /// </summary>
        public ListViewItem GenerarListViewItem(int imgIndex) {
            ListViewItem lvi = new ListViewItem();

            lvi.Text = Nombre;
            lvi.ToolTipText = GenerarToolTip();
            lvi.ImageIndex = imgIndex;

            lvi.Tag = this;
            lvi.SubItems.Add(this.Codigo).Tag = this.Codigo;
            lvi.SubItems.Add(this.Ruta).Tag = this.Ruta;
            lvi.SubItems.Add(this.Fecha.ToString(ZenraVik.ImaViewItem_Resources.ddMMyyyy)).Tag = this.Fecha;
            lvi.SubItems.Add(
                string.Format(
                    ZenraVik.ImaViewItem_Resources._0_x_1_mm,
                    this.TamañoMM.Width, this.TamañoMM.Height
                )).Tag = this.TamañoMM;

            // Equal horizontal and vertical DPI show a single number, such as 300. Different
            // values are shown together through the H/V format.
            if (DpiX == DpiY) {
                lvi.SubItems.Add(DpiX.ToString()).Tag = new Size(DpiX, DpiY);
            } else {
                lvi.SubItems.Add(
                    string.Format(
                        ZenraVik.ImaViewItem_Resources.H_0_V_1,
                        DpiX, DpiY)).Tag = new Size(DpiX, DpiY);
            }
            return lvi;
        }

        public string GenerarToolTip() {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(ZenraVik.ImaViewItem_Resources.Código_0, Codigo).AppendLine();
            sb.AppendFormat(ZenraVik.ImaViewItem_Resources.Ruta_0, Ruta).AppendLine();
            sb.AppendFormat(ZenraVik.ImaViewItem_Resources.Fecha_0ddMMyyyy_hhmmss, Fecha).AppendLine();
            // The description line is added only when there is a description.
            if (!String.IsNullOrEmpty(Descripcion)) {
                sb.AppendFormat(ZenraVik.ImaViewItem_Resources.Descripción_0, Descripcion).AppendLine();
            }
            sb.AppendFormat(ZenraVik.ImaViewItem_Resources.Tamaño_0_x_1_pixels, this.TamañoPixels.Width, this.TamañoPixels.Height).AppendLine();
            sb.AppendFormat(ZenraVik.ImaViewItem_Resources.Dimensión_0_x_1_mm, this.TamañoMM.Width, this.TamañoMM.Height).AppendLine();
            if (DpiX == DpiY) {
                // The DPI line is last and has no trailing line break.
                sb.AppendFormat(ZenraVik.ImaViewItem_Resources.DPI_0, DpiX);
            } else {
                sb.AppendFormat(ZenraVik.ImaViewItem_Resources.DPI_H_0_V_1, DpiX, DpiY);
            }
            return sb.ToString();
        }
    }
}
