/*
 * Downloads pages starting from the typed address and shows them as a tree next to a list of
 * search results. The Start button writes the address into the link exceptions, queues it in
 * CConfiguration, starts the shared CFillURLs thread once and turns on the timer. Each tick drops
 * finished CDownload objects, starts downloads for sources still at 0 while fewer than four run,
 * and copies new results into the list. Tree nodes are added on the window's thread, and a table
 * from each CSource to its node lets children find their parents.
 */
namespace WTS
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// The main window: the start address, the tree of pages and the list of what the search found.
	/// </summary>
	public class CFormMain : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox textBox;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.ListBox listBoxResults;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemExceptions;
		private System.Windows.Forms.MenuItem menuItemExceptionForLink;
		private System.Windows.Forms.MenuItem menuItemExceptionForSearch;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.Timer timer;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// How many downloads run at once at the most.
		/// </summary>
		private const int m_nMaxDownloads = 4;

		// CFillURLs works on CConfiguration's static lists, so one runs for the whole program.
		private static Thread m_pFillURLsThread = null;
		private ArrayList m_arDownloads = new ArrayList();
		private long m_nDownloadId = 0;
		/// <summary>
		/// Holds each CSource's TreeNode; AddURL2Tree looks the parent up here, so a parent must be
		/// added before its children.
		/// </summary>
		private Hashtable m_htNodes = new Hashtable();

		private delegate void AddURL2TreeHandler(CSource source, CSource parent);

		public CFormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			CConfiguration.Init(this);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new CFormMain());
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
			this.components = new System.ComponentModel.Container();
			this.textBox = new System.Windows.Forms.TextBox();
			this.buttonStart = new System.Windows.Forms.Button();
			this.treeView = new System.Windows.Forms.TreeView();
			this.listBoxResults = new System.Windows.Forms.ListBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemExceptions = new System.Windows.Forms.MenuItem();
			this.menuItemExceptionForLink = new System.Windows.Forms.MenuItem();
			this.menuItemExceptionForSearch = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox.Location = new System.Drawing.Point(8, 8);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(496, 20);
			this.textBox.TabIndex = 0;
			this.textBox.Text = "";
			// 
			// buttonStart
			// 
			this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonStart.Location = new System.Drawing.Point(512, 7);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(80, 22);
			this.buttonStart.TabIndex = 1;
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// treeView
			// 
			this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeView.ImageIndex = -1;
			this.treeView.Location = new System.Drawing.Point(8, 36);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = -1;
			this.treeView.Size = new System.Drawing.Size(344, 372);
			this.treeView.TabIndex = 2;
			// 
			// listBoxResults
			// 
			this.listBoxResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxResults.IntegralHeight = false;
			this.listBoxResults.Location = new System.Drawing.Point(360, 36);
			this.listBoxResults.Name = "listBoxResults";
			this.listBoxResults.Size = new System.Drawing.Size(232, 372);
			this.listBoxResults.TabIndex = 3;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItemExceptions,
																					 this.menuItemHelp});
			// 
			// menuItemExceptions
			// 
			this.menuItemExceptions.Index = 0;
			this.menuItemExceptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItemExceptionForLink,
																							   this.menuItemExceptionForSearch});
			this.menuItemExceptions.Text = "&Exceptions";
			// 
			// menuItemExceptionForLink
			// 
			this.menuItemExceptionForLink.Index = 0;
			this.menuItemExceptionForLink.Text = "For &links...";
			this.menuItemExceptionForLink.Click += new System.EventHandler(this.menuItemExceptionForLink_Click);
			// 
			// menuItemExceptionForSearch
			// 
			this.menuItemExceptionForSearch.Index = 1;
			this.menuItemExceptionForSearch.Text = "For &search...";
			this.menuItemExceptionForSearch.Click += new System.EventHandler(this.menuItemExceptionForSearch_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 1;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemAbout});
			this.menuItemHelp.Text = "&Help";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 0;
			this.menuItemAbout.Text = "&About...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// CFormMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 416);
			this.Controls.Add(this.listBoxResults);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.textBox);
			this.Menu = this.mainMenu;
			this.Name = "CFormMain";
			this.Text = CConfiguration.m_sName;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the page under the parent's node, or at the top when parent is null. Worker threads
		/// call it, so the work is handed to the window's thread.
		/// </summary>
		public void AddURL2Tree(CSource source, CSource parent)
		{
			if(InvokeRequired)
			{
				// BeginInvoke queues the call and returns at once, so the calling worker thread
				// does not wait for the window.
				BeginInvoke(new AddURL2TreeHandler(AddURL2Tree), new object[] { source, parent });
				return;
			}

			TreeNode node = new TreeNode(source.GetURL());
			// Stored before the node is attached, so a later child of this source can find it;
			// adding a source twice replaces its earlier entry.
			m_htNodes[source] = node;
			if(parent == null)
			{
				treeView.Nodes.Add(node);
			}
			else
			{
				TreeNode parentNode = (TreeNode)m_htNodes[parent];
				parentNode.Nodes.Add(node);
				// Expanding the parent keeps each newly added page visible in the tree.
				parentNode.Expand();
			}
		}

		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			// With no address nothing is queued, and the timer stays as it was.
			if(textBox.Text == "")
			{
				return;
			}

			// CFillURLs applies a link exception only on the page whose address is its m_sSourceURL.
			ArrayList arExceptFromLink = CConfiguration.m_arLinksExcepts.GetValuesArray();
			for(int i=0; i<arExceptFromLink.Count; i++)
			{
				((CLinksExcept)((object[])arExceptFromLink[i])[0]).m_sSourceURL = textBox.Text;
			}

			CConfiguration.AddURL(textBox.Text);

			// The thread is static and started only once; later clicks add the address and enable
			// the timer, and the running thread picks the address up.
			if(m_pFillURLsThread == null)
			{
				m_pFillURLsThread = new Thread(new ThreadStart(new CFillURLs().RunThread));
				m_pFillURLsThread.IsBackground = true;
				m_pFillURLsThread.Start();
			}
			timer.Enabled = true;
		}

		/// <summary>
		/// Starts the downloads of the pages not yet started, a few at a time, and shows what the
		/// search has found since the last tick.
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
			for(int i=m_arDownloads.Count-1; i>=0; i--)
			{
				if(((CDownload)m_arDownloads[i]).m_bFinish)
				{
					m_arDownloads.RemoveAt(i);
				}
			}

			ArrayList arSrc = CConfiguration.m_arSources.GetValuesArray();
			// Stops when four downloads are running; for example, with 3 running and 5 sources at
			// 0, only the first starts now and the rest start on later ticks as slots free up.
			for(int i=0; i<arSrc.Count && m_arDownloads.Count<m_nMaxDownloads; i++)
			{
				CSource source = (CSource)((object[])arSrc[i])[0];
				if(source.m_nDownloaded == 0)
				{
					// Marked as started; CConfiguration.AddSource sets 0xFF when the text is in.
					source.m_nDownloaded = 1;
					// The pre-increment makes the first id 1.
					CDownload pDownload = new CDownload(++m_nDownloadId, source.GetURL());
					pDownload.SetStartTime();
					// Counted as running until its thread ends it.
					pDownload.m_bFinish = false;
					Thread pThread = new Thread(new ThreadStart(pDownload.RunThread));
					pThread.IsBackground = true;
					pThread.Start();
					m_arDownloads.Add(pDownload);
				}
			}

			// Starts at the number already shown, so only results added since the last tick are
			// appended; for example, with 5 shown and 8 results, indexes 5 to 7 are added.
			for(int i=listBoxResults.Items.Count; i<CConfiguration.m_arResults.Count; i++)
			{
				listBoxResults.Items.Add(CConfiguration.m_arResults[i]);
			}
		}

		private void menuItemExceptionForLink_Click(object sender, System.EventArgs e)
		{
			new CFormExceptionForLink().ShowDialog(this);
		}

		private void menuItemExceptionForSearch_Click(object sender, System.EventArgs e)
		{
			new CFormExceptionForSearch().ShowDialog(this);
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			new CFormAbout().ShowDialog(this);
		}
	}
}
