/*
 * Provides WinForms helpers that tell design mode from run mode and copy a parent's back color
 * onto controls of one exact type, plus a small user control that shows the current date and time.
 * The clock control fills its label once from the constructor through RefreshTime. It then refills
 * the label on each tick of a timer that is created enabled with a one-minute interval.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Misafen.Controls
{
    public static class VisualPresentation
      {
          /// <summary>
          /// Only a sited control can report design mode; a control with no Site counts as run
          /// mode.
          /// </summary>
          public static bool IsInDesignMode(Control control)
          {
              return control.Site != null && control.Site.DesignMode;
          }

          public static bool IsInRuntimeMode(Control control)
          {
              return !IsInDesignMode(control);
          }

          /// <summary>
          /// Copies the parent's BackColor onto control and its direct children whose runtime type
          /// is exactly controlType, so subclasses do not match. With recursive set, it descends
          /// only through matching children, so matching controls nested under a control of another
          /// type keep their color.
          /// </summary>
          public static void setBackColorEqualToParentBackColor(
              Type controlType,
              Control control,
              bool recursive)
          {
              if (control != null)
              {
                  Control parent;

                  parent = control.Parent;
                  if (parent != null
                      && control.GetType().Equals(controlType))
                  {
                      control.BackColor = parent.BackColor;
                  }

                  foreach (Control c in control.Controls)
                  {
                      if (c.GetType().Equals(controlType))
                      {
                          parent = c.Parent;
                          if (parent == null)
                          {
                              break;
                          }
                          else
                          {
                              c.BackColor = parent.BackColor;
                              if (recursive &&
                                  c.Controls != null &&
                                  c.Controls.Count > 0)
                              {
                                  setBackColorEqualToParentBackColor(controlType, c, recursive);
                              }
                          }
                      }
                  }
              }
          }
    }

    public class Sat : System.Windows.Forms.UserControl
    {
        #region Properties

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDisplay;
        private System.Windows.Forms.Timer timer1;
        
        #endregion

        #region mono functions

        public Sat()
        {
            InitializeComponent();
            RefreshTime();
        }

        #endregion

        #region class functions

        //Refresh the Time on Clock
        public void RefreshTime()
        {
            // Runs the tick handler at once so the label is filled before the first timer tick,
            // which comes only after the 60000 ms interval.
            timer1_Tick(this, null);
        }

        #endregion

        /// <summary>
        /// Shows the time as day.month.year followed by 24-hour time with seconds, in German
        /// culture. Any error is swallowed, which leaves the label's previous text.
        /// </summary>
        protected virtual void timer1_Tick(object sender, System.EventArgs e)
        {
            try
            {
                //Get the current date
                System.DateTime myDate = System.DateTime.Now;
                //create a new date and time format provider to be used to format the date. 
                //use a german culture
                System.Globalization.DateTimeFormatInfo myProvider = new System.Globalization.CultureInfo("de-DE", false).DateTimeFormat;

                //put the date into the label using the dateformat provider we just made.
                this.lblDisplay.Text = myDate.ToString("dd.MM.yyyy HH:mm:ss", myProvider);
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Auto generated Mono code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblDisplay = new System.Windows.Forms.Label();
            // In components, so Dispose stops the timer with the control
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblDisplay
            // 
            this.lblDisplay.BackColor = System.Drawing.Color.Silver;
            this.lblDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblDisplay.Location = new System.Drawing.Point(0, 0);
            this.lblDisplay.Name = "lblDisplay";
            this.lblDisplay.Size = new System.Drawing.Size(127, 18);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 60000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Sat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblDisplay);
            this.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.Name = "Sat";
            this.Size = new System.Drawing.Size(127, 18);
            this.ResumeLayout(false);

        }

        #endregion

    }

}
