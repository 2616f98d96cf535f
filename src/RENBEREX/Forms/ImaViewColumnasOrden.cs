/*
 * Orders ListView rows by the ImaViewItem stored in each row's Tag. It compares on the column
 * given by ColumnaIdx and in the direction given by Sentido. ImagenesView sets both when a header
 * is clicked and then calls Sort. The index constants follow the order in which ImagenesView adds
 * its columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace RENBEREX.Forms
{
    class ImaViewColumnasOrden : IComparer
    {
        private const int IdxColumnaNombre = 0;
        private const int IdxColumnaCodigo = 1;
        private const int IdxColumnaRuta = 2;
        private const int IdxColumnaFecha = 3;
        private const int IdxColumnaTamaño = 4;
        private const int IdxColumnaDpis = 5;

        public int ColumnaIdx { get; set; }
        public SortOrder Sentido { get; set; }

        /// <summary>
        /// With SortOrder.None, Compare returns 0 for every pair, so rows are not reordered until a
        /// direction is set.
        /// </summary>
        public ImaViewColumnasOrden() {
            ColumnaIdx = IdxColumnaNombre;
            Sentido = SortOrder.None;
        }

        public int Compare(object o1, object o2)
        {
            int comp;
            ImaViewItem img1 = (o1 as ListViewItem).Tag as ImaViewItem;
            ImaViewItem img2 = (o2 as ListViewItem).Tag as ImaViewItem;
            switch (ColumnaIdx) {
                case IdxColumnaNombre:
                    // Text columns compare without regard to case.
                    comp = String.Compare(img1.Nombre, img2.Nombre, true);
                    break;
                case IdxColumnaCodigo:
                    comp = String.Compare(img1.Codigo, img2.Codigo, true);
                    break;
                case IdxColumnaRuta:
                    comp = String.Compare(img1.Ruta, img2.Ruta, true);
                    break;
                case IdxColumnaFecha:
                    comp = img1.Fecha.CompareTo(img2.Fecha);
                    break;
                case IdxColumnaTamaño:
                    // Sizes compare by area in millimetres: 10x20 against 15x15 gives 200 - 225 =
                    // -25, so the first row sorts earlier.
                    comp = (img1.TamañoMM.Width * img1.TamañoMM.Height) - (img2.TamañoMM.Width * img2.TamañoMM.Height);
                    break;
                case IdxColumnaDpis:
                    comp = (img1.DpiX * img1.DpiY) - (img2.DpiX * img2.DpiY);
                    break;
                // An unknown column index treats all rows as equal.
                default:
                    return 0;
            }
            switch (Sentido) {
                case SortOrder.Ascending:
                    return comp;
                case SortOrder.Descending:
                    // Negating the result reverses the order for descending sorts.
                    return -comp;
                case SortOrder.None:
                default:
                    return 0;
            }
        }
    }
}
