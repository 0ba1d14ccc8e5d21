/*
 * Grid editor for the ExceptionForLink table in the XML settings file named by the SettingsFile
 * option. The constructor loads the whole file into dsData, adds the table with Id, RegExp, Except
 * and CaseSensitive columns if the file lacks it, and binds the grid. Each change of current cell
 * normalizes every row, and closing offers to write the whole DataSet back to the same file.
 */
namespace WTS
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	/// <summary>
	/// Summary description for CFormExceptionForLink.
	/// </summary>
	public class CFormExceptionForLink : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGrid;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds every table read from the settings file, not only ExceptionForLink, so saving
		/// writes all of them back.
		/// </summary>
		private System.Data.DataSet dsData = new DataSet("RegularExpressionForLink");

		public CFormExceptionForLink()
		{
			InitializeComponent();

			DataGridTextBoxColumn ss1 = new DataGridTextBoxColumn();
			ss1.MappingName = "RegExp";
			ss1.HeaderText = "RegExp";

			DataGridTextBoxColumn ss2 = new DataGridTextBoxColumn();
			ss2.MappingName = "Except";
			ss2.HeaderText = "Except";

			DataGridTextBoxColumn ss3 = new DataGridTextBoxColumn();
			ss3.MappingName = "CaseSensitive";
			ss3.HeaderText = "CaseSensitive";

			// The style lists three columns, so Id is not shown. Its MappingName must equal the
			// table name, or the grid falls back to its default columns.
			dataGrid.TableStyles.Add(new DataGridTableStyle());
			dataGrid.TableStyles[0].GridColumnStyles.Add(ss1);
			dataGrid.TableStyles[0].GridColumnStyles.Add(ss2);
			dataGrid.TableStyles[0].GridColumnStyles.Add(ss3);
			dataGrid.TableStyles[0].MappingName = "ExceptionForLink";
			
			dsData.ReadXml(CConfiguration.GetOption("SettingsFile"));
			// Accepting right after loading makes HasChanges on close reflect only edits made in
			// the grid.
			dsData.AcceptChanges();

			if(dsData.Tables["ExceptionForLink"] == null)
			{
				DataTable t = dsData.Tables.Add();
				t.TableName = "ExceptionForLink";
				DataColumn c;
				c = t.Columns.Add();
				c.ColumnName="Id";
				c = t.Columns.Add();
				c.ColumnName="RegExp";
				c = t.Columns.Add();
				c.ColumnName="Except";
				c = t.Columns.Add();
				c.ColumnName="CaseSensitive";
			}

			dataGrid.DataSource = dsData;
			dataGrid.DataMember = "ExceptionForLink";
			dataGrid.CaptionText = dataGrid.DataMember;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFormExceptionForLink));
			this.dataGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.CaptionVisible = false;
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.PreferredColumnWidth = 0;
			this.dataGrid.PreferredRowHeight = 0;
			this.dataGrid.RowHeaderWidth = 0;
			this.dataGrid.Size = new System.Drawing.Size(292, 266);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid_CurrentCellChanged);
			// 
			// CFormExceptionForLink
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.dataGrid);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CFormExceptionForLink";
			this.Text = "Exceptions for links";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Closed += new System.EventHandler(this.CFormExceptionForLink_Closed);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			foreach(DataRow r in dsData.Tables["ExceptionForLink"].Rows)
			{
				// Rows typed into the grid have no Id and get a new GUID wrapped in braces.
				if(r["Id"] == DBNull.Value)
				{
					r["Id"] = "{" +Guid.NewGuid().ToString() + "}";
				}

				try
				{
					// Rewrites the cell as "True" or "False". An empty (DBNull) or unparsable
					// value lands in the catch and becomes "True".
					r["CaseSensitive"] = Convert.ToBoolean(r["CaseSensitive"]).ToString();
				}
				catch(Exception ex)
				{
					r["CaseSensitive"] = "True";
					if(CConfiguration.GetOption("Debug") == "True")
					{
						Console.WriteLine(ex.ToString());
					}
				}

				try
				{
					r["Except"] = Convert.ToBoolean(r["Except"]).ToString();
				}
				catch(Exception ex)
				{
					r["Except"] = "True";
					if(CConfiguration.GetOption("Debug") == "True")
					{
						Console.WriteLine(ex.ToString());
					}
				}
			}
		}

		private void CFormExceptionForLink_Closed(object sender, System.EventArgs e)
		{
			// If the answer is No, the file is left as it was. The form is disposed either way.
			if(dsData.HasChanges())
			{
				if(MessageBox.Show("Save changes?","",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
				{
					dsData.AcceptChanges();
					dsData.WriteXml(CConfiguration.GetOption("SettingsFile"));
				}
			}

			this.Dispose();
		}
	}
}
