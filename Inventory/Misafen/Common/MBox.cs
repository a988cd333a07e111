using System;
using System.Windows.Forms;

namespace Misafen.Common
{
    /// <summary>
    /// The program's message boxes, by kind: 1 a refused quantity, 2 an error with sMessage, 3 a
    /// confirmation, 4 the confirmation before all counted data is deleted. For 3 and 4 the result
    /// is true when the user answers yes; for 1 and 2 it is true once the box is closed.
    /// </summary>
    public class MBox
    {
        public static bool MB(string sMessage, int nType)
        {
            switch (nType)
            {
                case 1:
                    MessageBox.Show("Neispravna količina !\n\rUnesite pozitivan broj.", "UPOZORENJE", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return true;
                case 2:
                    MessageBox.Show(sMessage, "GREŠKA", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return true;
                case 3:
                    return MessageBox.Show("Jeste li sigurni ?", "POTVRDA", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                case 4:
                    return MessageBox.Show("Obrisati sve unesene podatke ?", "POTVRDA", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                default:
                    MessageBox.Show(sMessage, "INFO");
                    return true;
            }
        }
    }
}
