/*
 * A maximized password dialog. OK, or Enter in the text box, closes it with DialogResult.OK only
 * when the typed text equals a fixed string; otherwise the box is cleared and an error box shown.
 * Cancel closes it with DialogResult.Cancel. The constructor sets the prompt and calls DoScale,
 * which records the current size as reference and calls the static Scale. Scale stretches the form
 * to the screen working area and rescales the left/width, then top/height, of each control, and
 * those inside TabPages. The two flags and two reference sizes are state shared between DoScale
 * and Scale.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Inventory
{
    public partial class frmExit : System.Windows.Forms.Form
    {
        /// <summary>
        /// Multiplied by the DPI in Scale, so it acts as a cap in inches: at 96 DPI the form side
        /// limit is 432 pixels.
        /// </summary>
        private const double maxLength = 4.5;
        /// <summary>
        /// Fixed to "PocketPC", so the first pass in Scale sets the form size straight to the
        /// computed screen size and the proportional branch is not taken.
        /// </summary>
        private static string PLATFORM = "PocketPC";
        /// <summary>
        /// Static and shared by every instance, so once DoScale sets it false on a landscape
        /// screen, it stays false for later forms.
        /// </summary>
        private static Boolean bPortrait = true;
        /// <summary>
        /// The 240 and 320 starting values are overwritten in DoScale before Scale reads them.
        /// </summary>
        private int resWidthReference = 240;
        private int resHeightReference = 320;
        /// <summary>
        /// True only until the first Scale call finishes, so only the first call resizes the form
        /// itself to the screen.
        /// </summary>
        private bool bInitialScale = true;
        /// <summary>
        /// When true, the proportional branch is forced even if the form exceeds the maxLength cap;
        /// Scale clears it at the end.
        /// </summary>
        private bool bSkipMaxLen;
        public frmExit()
        {
            InitializeComponent();

            lblDesc.Text = "Za izlaz iz\n" + Convert.ToChar(13) + "programa unesite šifru";
            // Must follow InitializeComponent, because DoScale reads WindowState and Width and
            // Scale walks the controls that it creates.
            DoScale();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Any other text, including an empty box, takes the else branch.
            if (txtPass.Text == "1710")
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // DialogResult is left unset here, so the dialog stays open for another attempt
                // with an empty box.
                txtPass.Text = "";
                MessageBox.Show("KRIVI PASS.", "GREŠKA");
            }
        }

        private void txtPass_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (13) runs the same check as the OK button; Escape (27) only clears the box and
            // keeps focus, without closing.
            if (e.KeyChar == 13)
                btnOK_Click(sender, e);
            if (e.KeyChar == 27)
            {
                txtPass.Text = "";
                txtPass.Focus();
            }
        }

        // scale a form
        public void DoScale()
        {
            if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
            {
                bPortrait = false;
            }
            // The designer sets Maximized, so for this form the first call always skips the
            // maxLength cap.
            if (this.WindowState == FormWindowState.Maximized)
            {
                bSkipMaxLen = true;
            }
            // save resize references
            this.resWidthReference = this.Width;
            // Together with the width line above, stores the pre-scale size so Scale can compute
            // ratios of new size to old.
            this.resHeightReference = this.Height;

            // normalize
            frmExit.Scale(this);
        }

        // normalize form to window resolution
        private static void Scale(frmExit frm)
        {
            int newWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int newHeight = Screen.PrimaryScreen.WorkingArea.Height;
            // If neither side exceeds 1.5 times the other, the full working area is used: 640x480
            // passes, since 640 <= 720 and 480 <= 960. An 800x480 screen fails, since 800 > 720,
            // and being landscape its width is limited to 1.33 times the working height, e.g. 450
            // gives 598.
            if ((Screen.PrimaryScreen.Bounds.Width <= 1.5 * Screen.PrimaryScreen.Bounds.Height)
                && (Screen.PrimaryScreen.Bounds.Height <= 1.5 * Screen.PrimaryScreen.Bounds.Width))
            {
                // this is a square display (at least the inscribed content resides
                // inside the visible window)
            }
            else
            {
                if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
                {
                    //width
                    newWidth = (int)(1.33 * newHeight);
                }
            }

            // Only used to read the DPI; it is disposed once DpiY has also been read below.
            Graphics gg = frm.CreateGraphics();
            float fDPIx = gg.DpiX;

            // only once
            if (frm.bInitialScale == true)
            {
                if (PLATFORM == "PocketPC")
                {
                    frm.Width = newWidth;
                }
                else
                {
                    frm.Width = frm.Width * newWidth / frm.resWidthReference;
                }
            }

            // Proportional path: with a reference width of 240 and a new width of 480, a control
            // at Left 20 with Width 106 becomes 40 and 212. Multiplying before dividing keeps
            // integer precision, and the result is truncated.
            if ((frm.Width <= maxLength * fDPIx) || frm.bSkipMaxLen)
            {
                // scale all controls
                foreach (Control frmControl in frm.Controls)
                {
                    frmControl.Width = frmControl.Width * frm.Width / frm.resWidthReference;
                    frmControl.Left = frmControl.Left * frm.Width / frm.resWidthReference;
                    // update controls in TabPages
                    if (frmControl is System.Windows.Forms.TabControl)
                    {
                        // Only controls directly inside TabPages are rescaled; the TabPages
                        // themselves and controls nested in other containers keep their size.
                        foreach (TabPage tabPage in frmControl.Controls)
                        {
                            foreach (Control ctrlTab in tabPage.Controls)
                            {
                                ctrlTab.Width = ctrlTab.Width * frm.Width / frm.resWidthReference;
                                ctrlTab.Left = ctrlTab.Left * frm.Width / frm.resWidthReference;
                            }
                        }
                    }
                }
            }
            else
            {
                // scale all controls
                foreach (Control frmControl in frm.Controls)
                {
                    // Uses double arithmetic for the whole factor, then truncates each result to
                    // int.
                    frmControl.Width = (int)(frmControl.Width * newWidth * (maxLength * fDPIx) / (frm.resWidthReference * frm.Width));
                    frmControl.Left = (int)(frmControl.Left * newWidth * (maxLength * fDPIx) / (frm.resWidthReference * frm.Width));
                    // update controls in TabPages
                    if (frmControl is System.Windows.Forms.TabControl)
                    {
                        foreach (TabPage tabPage in frmControl.Controls)
                        {
                            foreach (Control ctrlTab in tabPage.Controls)
                            {
                                ctrlTab.Width = (int)(ctrlTab.Width * newWidth * (maxLength * fDPIx) / (frm.resWidthReference * frm.Width));
                                ctrlTab.Left = (int)(ctrlTab.Left * newWidth * (maxLength * fDPIx) / (frm.resWidthReference * frm.Width));
                            }
                        }
                    }
                }
                // Simplifies to about maxLength times DPI: with W=600 at 96 DPI,
                // (int)(600*432)/600 gives 432, so the form width is set to the cap.
                frm.Width = (int)(frm.Width * (maxLength * fDPIx)) / frm.Width;
            }
            // Becomes the reference for the next call, so later calls scale relative to the
            // current width rather than the designer width.
            frm.resWidthReference = frm.Width;

            // The height pass starts over from the working area; on a tall screen outside the 1.5
            // ratio, the height is limited to 1.33 times the width.
            newWidth = Screen.PrimaryScreen.WorkingArea.Width;
            newHeight = Screen.PrimaryScreen.WorkingArea.Height;
            if ((Screen.PrimaryScreen.Bounds.Width <= 1.5 * Screen.PrimaryScreen.Bounds.Height)
                && (Screen.PrimaryScreen.Bounds.Height <= 1.5 * Screen.PrimaryScreen.Bounds.Width))
            {
                // this is a square display (at least the inscribed content resides
                // inside the visible window)
            }
            else
            {
                if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
                {
                    newHeight = (int)(1.33 * newWidth);
                }
            }

            // determin form DPI
            float fDPIy = gg.DpiY;
            gg.Dispose();
            if (frm.bInitialScale == true)
            {
                if (PLATFORM == "PocketPC")
                {
                    frm.Height = newHeight;
                }
                else
                {
                    frm.Height = frm.Height * newHeight / frm.resHeightReference;
                }
            }

            // Same rule as the width pass, using DpiY and the height reference.
            if ((frm.Height <= maxLength * fDPIy) || frm.bSkipMaxLen)
            {
                // scale all controls
                foreach (Control frmControl in frm.Controls)
                {
                    frmControl.Height = frmControl.Height * frm.Height / frm.resHeightReference;
                    frmControl.Top = frmControl.Top * frm.Height / frm.resHeightReference;
                    // update controls in TabPages
                    if (frmControl is System.Windows.Forms.TabControl)
                    {
                        foreach (TabPage tabPage in frmControl.Controls)
                        {
                            foreach (Control ctrlTab in tabPage.Controls)
                            {
                                ctrlTab.Height = ctrlTab.Height * frm.Height / frm.resHeightReference;
                                ctrlTab.Top = ctrlTab.Top * frm.Height / frm.resHeightReference;
                            }
                        }
                    }
                }
            }
            else
            {
                // scale all controls
                foreach (Control frmControl in frm.Controls)
                {
                    frmControl.Height = (int)(frmControl.Height * newHeight * (maxLength * fDPIy) / (frm.resHeightReference * frm.Height));
                    frmControl.Top = (int)(frmControl.Top * newHeight * (maxLength * fDPIy) / (frm.resHeightReference * frm.Height));
                    // update controls in TabPages
                    if (frmControl is System.Windows.Forms.TabControl)
                    {
                        foreach (TabPage tabPage in frmControl.Controls)
                        {
                            foreach (Control ctrlTab in tabPage.Controls)
                            {
                                ctrlTab.Height = (int)(ctrlTab.Height * newHeight * (maxLength * fDPIy) / (frm.resHeightReference * frm.Height));
                                ctrlTab.Top = (int)(ctrlTab.Top * newHeight * (maxLength * fDPIy) / (frm.resHeightReference * frm.Height));
                            }
                        }
                    }
                }
                // As with the width, this sets the form height to about maxLength times DpiY.
                frm.Height = (int)(frm.Height * (maxLength * fDPIy)) / frm.Height;
            }
            frm.resHeightReference = frm.Height;
            // Clearing both flags makes later calls use the cap check and skip the resize to the
            // screen, though DoScale sets bSkipMaxLen again while the form is maximized.
            if (frm.bInitialScale == true)
            {
                frm.bInitialScale = false;
            }
            if (frm.bSkipMaxLen == true)
            {
                frm.bSkipMaxLen = false;
            }
        }
    }
}
