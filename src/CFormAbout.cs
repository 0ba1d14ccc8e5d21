/*
 * About dialog whose constructor calls InitializeComponent and which closes itself when the form,
 * the picture box or label1 to label4 is clicked.
 */
namespace WTS
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for CFormAbout.
	/// </summary>
	public partial class CFormAbout : System.Windows.Forms.Form
	{
		/// <summary>
		/// Designer-created controls. pictureBox1 and label1 to label4 have handlers below that
		/// close the form.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CFormAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's components are released only on an explicit dispose. base.Dispose
			// runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void CFormAbout_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		private void label2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void label4_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Unlike the other click handlers, this one does nothing, so the form stays open.
		/// </summary>
		private void label6_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
