/*
 * A small panel offering two radio choices and an OK button; clicking OK with the template choice
 * checked, which is the default, opens a dialog over the power curve folder and stores the picked
 * .pws path in SelectedFileName for the caller to read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SystemFrameworks.Editor
{
  	public class PowerCurveEditorNewControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label PCENlabel;
		private System.Windows.Forms.RadioButton PCENradioButton1;
		private System.Windows.Forms.RadioButton PCENradioButton2;
		private System.Windows.Forms.Button PCENbutton;
		/// <summary>
		/// Stays empty until a file is chosen, and is only written on OK, so a cancelled dialog
		/// leaves the earlier value.
		/// </summary>
		public string SelectedFileName = "";
		private System.ComponentModel.Container components = null;

		public PowerCurveEditorNewControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.PCENlabel = new System.Windows.Forms.Label();
            this.PCENradioButton1 = new System.Windows.Forms.RadioButton();
            this.PCENradioButton2 = new System.Windows.Forms.RadioButton();
            this.PCENbutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // PCENlabel
            // 
            this.PCENlabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.PCENlabel.Location = new System.Drawing.Point(0, 0);
            this.PCENlabel.Name = "PCENlabel";
            this.PCENlabel.Size = new System.Drawing.Size(144, 23);
            this.PCENlabel.TabIndex = 0;
            this.PCENlabel.Text = "Please choose an action below:";
            this.PCENlabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // PCENradioButton1
            // 
            this.PCENradioButton1.Location = new System.Drawing.Point(8, 32);
            this.PCENradioButton1.Name = "PCENradioButton1";
            this.PCENradioButton1.Size = new System.Drawing.Size(128, 24);
            this.PCENradioButton1.TabIndex = 1;
            this.PCENradioButton1.Text = "Create new .pws file";
            // 
            // PCENradioButton2
            // 
            this.PCENradioButton2.Checked = true;
            this.PCENradioButton2.Location = new System.Drawing.Point(8, 64);
            this.PCENradioButton2.Name = "PCENradioButton2";
            this.PCENradioButton2.Size = new System.Drawing.Size(120, 24);
            this.PCENradioButton2.TabIndex = 2;
            this.PCENradioButton2.TabStop = true;
            this.PCENradioButton2.Text = "Template .pws files";
            // 
            // PCENbutton
            // 
            this.PCENbutton.Location = new System.Drawing.Point(8, 96);
            this.PCENbutton.Name = "PCENbutton";
            this.PCENbutton.Size = new System.Drawing.Size(56, 24);
            this.PCENbutton.TabIndex = 3;
            this.PCENbutton.Text = "OK";
            this.PCENbutton.Click += new System.EventHandler(this.PCENbutton_Click);
            // 
            // PowerCurveEditorNewControl
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.PCENbutton);
            this.Controls.Add(this.PCENradioButton2);
            this.Controls.Add(this.PCENradioButton1);
            this.Controls.Add(this.PCENlabel);
            this.Name = "PowerCurveEditorNewControl";
            this.Size = new System.Drawing.Size(144, 128);
            this.ResumeLayout(false);

		}
		#endregion

        private void PCENbutton_Click(object sender, System.EventArgs e)
        {
            if(PCENradioButton1.Checked == true)
            {
            }
            else
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Title = "Select power curve";
                    openFileDialog.Filter = "Power curves (*.pws)|*.pws";
                    // The start folder comes from EvbeRenEnvironment, not from
                    // BaseEditor.InitialDirectory.
                    openFileDialog.InitialDirectory = SystemFrameworks.DataObject.EvbeRenEnvironment.Value.PowerCurveFolder;
                    openFileDialog.CheckFileExists = true;
                    openFileDialog.Multiselect = false;
                    openFileDialog.RestoreDirectory = true;
                
                    // Passing this makes the window holding this control the owner of the dialog.
                    DialogResult result = openFileDialog.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        SelectedFileName = openFileDialog.FileName;
                    }
                }
            }
        }
	}
}
