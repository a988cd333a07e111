using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SortListViewControl
{
    /// <summary>
    /// ListView whose items are sorted by a column's text when that column's header is clicked;
    /// a second click on the same header sorts the other way. Only columns added with bSortable
    /// true sort.
    /// </summary>
    public class SortListView : System.Windows.Forms.ListView
    {
        #region Set Variables
        private List<bool> lstSortable = new List<bool>();
        private int nSortColumn = -1;
        private bool bAscending = true;
        #endregion

        public SortListView()
        {
            this.ColumnClick += new ColumnClickEventHandler(SortListView_ColumnClick);
        }

        public void AddColumns(string sText, int nWidth, HorizontalAlignment align, bool bSortable)
        {
            this.Columns.Add(sText, nWidth, align);
            lstSortable.Add(bSortable);
        }

        // Clear removes the columns as well, and with them their sort settings
        public new void Clear()
        {
            base.Clear();
            lstSortable.Clear();
            nSortColumn = -1;
        }

        private void SortListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column >= lstSortable.Count || !lstSortable[e.Column])
                return;
            bAscending = (e.Column == nSortColumn) ? !bAscending : true;
            nSortColumn = e.Column;
            this.ListViewItemSorter = new ColumnComparer(nSortColumn, bAscending);
            this.Sort();
        }

        #region ColumnComparer
        private class ColumnComparer : IComparer
        {
            private readonly int nColumn;
            private readonly bool bAscending;

            public ColumnComparer(int nColumn, bool bAscending)
            {
                this.nColumn = nColumn;
                this.bAscending = bAscending;
            }

            public int Compare(object x, object y)
            {
                int nRez = String.Compare(Text((ListViewItem)x), Text((ListViewItem)y), StringComparison.CurrentCulture);
                return bAscending ? nRez : -nRez;
            }

            private string Text(ListViewItem itm)
            {
                return nColumn < itm.SubItems.Count ? itm.SubItems[nColumn].Text : String.Empty;
            }
        }
        #endregion
    }
}
