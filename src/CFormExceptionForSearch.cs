/*
 * Grid editor for the ExceptionForSearch table in the XML settings file named by the SettingsFile
 * option. It follows the same load, normalize and save cycle as the link-exception form: read the
 * whole file, create the four-column table if it is absent, and bind the grid. The one difference
 * is that the normalization here also replaces a missing RegExp with an empty string. Closing asks
 * whether to save and then disposes the form.
 */
namespace WTS
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	/// <summary>
	/// Summary description for CFormExceptionForSearch.
	/// </summary>
	public class CFormExceptionForSearch : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGrid;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds every table of the settings file, so WriteXml on close rewrites the entire file,
		/// not just this table.
		/// </summary>
		private System.Data.DataSet dsData = new DataSet("ExceptionForSearch");

		public CFormExceptionForSearch()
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

			// With only RegExp, Except and CaseSensitive mapped, Id is not shown. The style
			// applies only while its MappingName matches the table name.
			dataGrid.TableStyles.Add(new DataGridTableStyle());
			dataGrid.TableStyles[0].GridColumnStyles.Add(ss1);
			dataGrid.TableStyles[0].GridColumnStyles.Add(ss2);
			dataGrid.TableStyles[0].GridColumnStyles.Add(ss3);
			dataGrid.TableStyles[0].MappingName = "ExceptionForSearch";
			
			dsData.ReadXml(CConfiguration.GetOption("SettingsFile"));
			// Marks the loaded rows unchanged, so only later grid edits count for the save prompt.
			dsData.AcceptChanges();

			if(dsData.Tables["ExceptionForSearch"] == null)
			{
				DataTable t = dsData.Tables.Add();
				t.TableName = "ExceptionForSearch";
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
			dataGrid.DataMember = "ExceptionForSearch";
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFormExceptionForSearch));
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
			this.dataGrid.Size = new System.Drawing.Size(292, 266);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid_CurrentCellChanged);
			// 
			// CFormExceptionForSearch
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.dataGrid);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CFormExceptionForSearch";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Exception for search";
			this.Closed += new System.EventHandler(this.CFormExceptionForSearch_Closed);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			foreach(DataRow r in dsData.Tables["ExceptionForSearch"].Rows)
			{
				// A row without an Id gets a GUID wrapped in braces, e.g. {guid}.
				if(r["Id"] == DBNull.Value)
				{
					r["Id"] = "{" +Guid.NewGuid().ToString() + "}";
				}

				// A blank RegExp cell becomes "", so a reader of this table never gets DBNull for
				// the pattern.
				if(r["RegExp"] == DBNull.Value)
				{
					r["RegExp"] = "";
				}

				try
				{
					// Normalizes the flag to "True" or "False". DBNull or text such as "yes"
					// throws, and the catch stores "True".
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

		private void CFormExceptionForSearch_Closed(object sender, System.EventArgs e)
		{
			if(dsData.HasChanges())
			{
				if(MessageBox.Show("Save changes?","",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// AcceptChanges clears the pending edits before the DataSet is serialized back
					// to the settings file.
					dsData.AcceptChanges();
					dsData.WriteXml(CConfiguration.GetOption("SettingsFile"));
				}
			}

			this.Dispose();
		}
	}
}
