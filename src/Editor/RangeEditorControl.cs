/*
 * Shows a two-row From/To grid whose text boxes are data-bound to a FloatRange, so edits in the
 * boxes are pushed to the range's From and To properties.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// Summary description for RangeEditorControl.
	/// </summary>
	public class RangeEditorControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.TextBox txtFrom;
        private System.Windows.Forms.TextBox txtTo;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.Panel pnlHorizontal;
        private System.Windows.Forms.Panel pnlVertical;
        /// <summary>
        /// Stays null when the parameterless constructor is used, and then no bindings exist.
        /// </summary>
        private FloatRange range = null;

		/// <summary>
		/// this() runs InitializeComponent first, so the text boxes exist before the bindings are
		/// added.
		/// </summary>
		public RangeEditorControl(FloatRange range) : this()
		{
			this.range = range;
            // The strings "To" and "From" must match public property names on FloatRange.
            this.txtTo.DataBindings.Add("Text", this.range, "To");
            this.txtFrom.DataBindings.Add("Text", this.range, "From");
		}

		private System.ComponentModel.Container components = null;

		public RangeEditorControl()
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
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.lblFrom = new System.Windows.Forms.Label();
            this.lblTo = new System.Windows.Forms.Label();
            this.pnlHorizontal = new System.Windows.Forms.Panel();
            this.pnlVertical = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // txtFrom
            // 
            this.txtFrom.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFrom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtFrom.Location = new System.Drawing.Point(64, 0);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new System.Drawing.Size(108, 13);
            this.txtFrom.TabIndex = 0;
            this.txtFrom.Text = "textBox1";
            // 
            // txtTo
            // 
            this.txtTo.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTo.Location = new System.Drawing.Point(64, 17);
            this.txtTo.Name = "txtTo";
            this.txtTo.Size = new System.Drawing.Size(108, 13);
            this.txtTo.TabIndex = 1;
            this.txtTo.Text = "textBox2";
            // 
            // lblFrom
            // 
            this.lblFrom.Location = new System.Drawing.Point(0, 1);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(48, 16);
            this.lblFrom.TabIndex = 2;
            this.lblFrom.Text = "From";
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(0, 18);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(48, 16);
            this.lblTo.TabIndex = 3;
            this.lblTo.Text = "To";
            // 
            // pnlHorizontal
            // 
            this.pnlHorizontal.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHorizontal.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.pnlHorizontal.Location = new System.Drawing.Point(0, 15);
            this.pnlHorizontal.Name = "pnlHorizontal";
            this.pnlHorizontal.Size = new System.Drawing.Size(172, 1);
            this.pnlHorizontal.TabIndex = 4;
            // 
            // pnlVertical
            // 
            this.pnlVertical.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlVertical.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.pnlVertical.Location = new System.Drawing.Point(54, -8);
            this.pnlVertical.Name = "pnlVertical";
            this.pnlVertical.Size = new System.Drawing.Size(1, 40);
            this.pnlVertical.TabIndex = 5;
            // 
            // RangeEditorControl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pnlVertical);
            this.Controls.Add(this.pnlHorizontal);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.txtTo);
            this.Controls.Add(this.txtFrom);
            this.Name = "RangeEditorControl";
            this.Size = new System.Drawing.Size(172, 32);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
