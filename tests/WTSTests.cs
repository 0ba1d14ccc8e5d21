using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share CConfiguration's static lists.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WTS.Tests
{
	public class WTSTests : IDisposable
	{
		private string m_sSettingsFile = Path.GetTempFileName();
		private HttpListener m_pListener = null;
		private string m_sSite;
		private Hashtable m_htPages = new Hashtable();

		public WTSTests()
		{
			// The lists are static, and xUnit builds a new instance for each test, so every test
			// starts with them empty.
			CConfiguration.m_arOptions.Clear();
			CConfiguration.m_arLinksRegExps.Clear();
			CConfiguration.m_arLinksExcepts.Clear();
			CConfiguration.m_arSearchRegExps.Clear();
			CConfiguration.m_arSearchExcepts.Clear();
			CConfiguration.m_arSources.Clear();
			CConfiguration.m_arResults.Clear();
		}

		public void Dispose()
		{
			if(m_pListener != null)
			{
				m_pListener.Stop();
			}
			// GetTempFileName creates the file, so it is removed even when a test never writes
			// settings.
			File.Delete(m_sSettingsFile);
		}

		private static string Record(string sName, params string[] arFields)
		{
			// Each record gets a fresh Id in braces, so no two records share one.
			string s = "<" + sName + "><Id>{" + Guid.NewGuid() + "}</Id>";
			// Fields come as name and value pairs; a trailing name with no value is dropped, so
			// ("RegExp", "a", "Type") writes only RegExp.
			for(int i=0; i+1<arFields.Length; i+=2)
			{
				s += "<" + arFields[i] + ">" + arFields[i+1] + "</" + arFields[i] + ">";
			}
			return s + "</" + sName + ">";
		}

		private void WriteSettings(string sRecords)
		{
			File.WriteAllText(m_sSettingsFile, "<Settings>" + sRecords + "</Settings>");
			CConfiguration.AddOption("SettingsFile", m_sSettingsFile);
		}

		[Fact]
		public void StartLoadsTheSettings()
		{
			// The second record of each kind lacks one field, and the Single checks below expect
			// only the complete first record of each kind to be loaded.
			WriteSettings(Record("RegularExpressionForLink", "RegExp", "href=\"(.*?)\"", "Type", "2", "SubMutchIndex", "1", "CaseSensitive", "False") +
			              Record("RegularExpressionForLink", "RegExp", "src=\"(.*?)\"", "SubMutchIndex", "1", "CaseSensitive", "False") +
			              Record("ExceptionForLink", "RegExp", "\\.png$", "Except", "True", "CaseSensitive", "False") +
			              Record("ExceptionForLink", "RegExp", "\\.gif$", "CaseSensitive", "False") +
			              Record("RegularExpressionForSearch", "RegExp", "(\\w+@\\w+)", "SubMutchIndex", "1", "CaseSensitive", "True") +
			              Record("RegularExpressionForSearch", "RegExp", "(\\d+)", "SubMutchIndex", "1") +
			              Record("ExceptionForSearch", "RegExp", "^no@", "Except", "False", "CaseSensitive", "False") +
			              Record("ExceptionForSearch", "Except", "False", "CaseSensitive", "False"));

			using(CFormMain form = new CFormMain())
			{
				// Building the main window makes it CConfiguration.mainForm.
				Assert.Same(form, CConfiguration.mainForm);
				Assert.Equal("", form.textBox.Text);
			}

			CLinkRegExp pLinkRegExp = (CLinkRegExp)Single(CConfiguration.m_arLinksRegExps);
			Assert.Equal("href=\"(.*?)\"", pLinkRegExp.m_sRegExp);
			Assert.Equal(2, pLinkRegExp.m_nType);
			Assert.True(((CLinksExcept)Single(CConfiguration.m_arLinksExcepts)).m_bExcept);
			Assert.True(((CSearchRegExp)Single(CConfiguration.m_arSearchRegExps)).m_bCaseSensitive);
			Assert.Equal("^no@", ((CSearchExcept)Single(CConfiguration.m_arSearchExcepts)).m_sRegExp);
		}

		private static object Single(CChaosEnumerator pList)
		{
			ArrayList arValues = pList.GetValuesArray();
			Assert.Single(arValues);
			// Each entry of the list is an object array whose first element is the stored object.
			return ((object[])arValues[0])[0];
		}

		[Theory]
		[InlineData("ExceptionForLink", true)]
		[InlineData("ExceptionForLink", false)]
		[InlineData("ExceptionForSearch", true)]
		[InlineData("ExceptionForSearch", false)]
		public void ExceptionDialogShowsItsTable(string sTable, bool bInFile)
		{
			string sRecords = Record("RegularExpressionForSearch", "RegExp", "(\\d+)", "SubMutchIndex", "1", "CaseSensitive", "True");
			if(bInFile)
			{
				sRecords += Record(sTable, "RegExp", "a", "Except", "True", "CaseSensitive", "False") +
				            Record(sTable, "RegExp", "b", "Except", "False", "CaseSensitive", "True");
			}
			WriteSettings(sRecords);

			using(Form form = sTable == "ExceptionForLink" ? (Form)new CFormExceptionForLink() : new CFormExceptionForSearch())
			{
				DataGrid grid = (DataGrid)form.Controls[0];
				Assert.Equal(sTable, grid.DataMember);
				DataTable table = ((DataSet)grid.DataSource).Tables[sTable];
				// With no records in the file the table still exists but has no rows.
				Assert.Equal(bInFile ? 2 : 0, table.Rows.Count);
				if(bInFile)
				{
					Assert.Equal("b", table.Rows[1]["RegExp"]);
				}
			}
		}

		/// <summary>
		/// Serves the test site on 127.0.0.1: pages that link each other with the three link types of
		/// Settings.xml, a picture that its link exception rejects, and e-mail addresses.
		/// </summary>
		private void ServeSite()
		{
			// Port 0 makes the system pick a free port; it is released at once so the HttpListener
			// can take it.
			TcpListener pPort = new TcpListener(IPAddress.Loopback, 0);
			pPort.Start();
			m_sSite = "http://127.0.0.1:" + ((IPEndPoint)pPort.LocalEndpoint).Port + "/";
			pPort.Stop();

			// The index links by root path, by relative path and by absolute address, plus the
			// picture.
			m_htPages["/index.html"] = "<a href=\"/a.html\">A</a> <a href=\"b.html\">B</a> <a href=\"" + m_sSite + "c.html\">C</a>" +
			                           "<a href=\"/logo.png\">logo</a> info@site.test nobody@example.com";
			m_htPages["/a.html"] = "<a href=\"sub/d.html\">D</a> <a href=\"/index.html\">home</a>";
			m_htPages["/b.html"] = "sales@site.test";
			m_htPages["/c.html"] = "<a href=\"b.html\">B</a>";
			m_htPages["/sub/d.html"] = "<a href=\"e.html\">E</a>";
			m_htPages["/sub/e.html"] = "<a href=\"/a.html\">A</a>";
			m_htPages["/logo.png"] = "PNG";

			m_pListener = new HttpListener();
			m_pListener.Prefixes.Add(m_sSite);
			m_pListener.Start();
			Thread pThread = new Thread(new ThreadStart(Listen));
			// A background thread does not keep the test process alive after the tests end.
			pThread.IsBackground = true;
			pThread.Start();
		}

		private void Listen()
		{
			try
			{
				while(true)
				{
					// GetContext throws once Dispose stops the listener, and the empty catch ends
					// the thread quietly.
					HttpListenerContext pContext = m_pListener.GetContext();
					string sPage = (string)m_htPages[pContext.Request.Url.AbsolutePath];
					// Paths not in the table get 404 with an empty body.
					pContext.Response.StatusCode = sPage == null ? 404 : 200;
					byte[] arBytes = Encoding.ASCII.GetBytes(sPage == null ? "" : sPage);
					pContext.Response.OutputStream.Write(arBytes, 0, arBytes.Length);
					pContext.Response.Close();
				}
			}
			catch(Exception) { }
		}

		/// <summary>
		/// Crawls the test site through the main window with the shipped Settings.xml, as a user does:
		/// the address typed, Start clicked, then the window's events pumped until it stops changing.
		/// A rule given here replaces the link exception once Start has set its source address.
		/// </summary>
		private CFormMain Crawl(string sExceptRegExp, bool bExcept, string sExceptSourcePage)
		{
			ServeSite();
			CConfiguration.AddOption("SettingsFile", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml"));
			CFormMain form = new CFormMain();
			form.Show();
			form.textBox.Text = m_sSite + "index.html";
			((Button)form.Controls["buttonStart"]).PerformClick();
			// The link exception is replaced only after Start has loaded Settings.xml, which must
			// hold exactly one ExceptionForLink record for Single to pass.
			if(sExceptRegExp != null)
			{
				CLinksExcept pExcept = (CLinksExcept)Single(CConfiguration.m_arLinksExcepts);
				pExcept.m_sRegExp = sExceptRegExp;
				pExcept.m_bExcept = bExcept;
				pExcept.m_sSourceURL = m_sSite + sExceptSourcePage;
			}

			TreeView tree = (TreeView)form.Controls["treeView"];
			ListBox list = (ListBox)form.Controls["listBoxResults"];
			string sLast = "";
			DateTime tChanged = DateTime.Now;
			// Stops only after three seconds with no change in the tree text or the result count,
			// so a crawl that keeps adding pages keeps the loop running.
			while(DateTime.Now - tChanged < TimeSpan.FromSeconds(3))
			{
				Application.DoEvents();
				Thread.Sleep(20);
				string sNow = Tree(tree.Nodes) + list.Items.Count;
				if(sNow != sLast)
				{
					sLast = sNow;
					tChanged = DateTime.Now;
				}
			}
			return form;
		}

		/// <summary>
		/// The tree as text: each page's path, its children in brackets, sorted.
		/// </summary>
		private string Tree(TreeNodeCollection arNodes)
		{
			ArrayList arTexts = new ArrayList();
			foreach(TreeNode node in arNodes)
			{
				string sChildren = Tree(node.Nodes);
				// The site prefix is removed so the expected strings do not depend on the port.
				arTexts.Add(node.Text.Replace(m_sSite, "") + (sChildren == "" ? "" : "(" + sChildren + ")"));
			}
			// Sorting makes the result independent of the order in which pages were found.
			arTexts.Sort();
			return String.Join(",", (string[])arTexts.ToArray(typeof(string)));
		}

		[Fact]
		public void CrawlShowsEachPageUnderWhereItWasFoundAndListsWhatTheSearchFinds()
		{
			// A page whose address is not absolute throws in the link patterns; the pages after it are still parsed.
			CConfiguration.AddSource("page.html", "<a href=\"/a.html\">A</a>");
			using(CFormMain form = Crawl(null, false, null))
			{
				Assert.Equal("index.html(a.html(sub/d.html(sub/e.html)),b.html,c.html)", Tree(((TreeView)form.Controls["treeView"]).Nodes));
				ArrayList arFound = new ArrayList(((ListBox)form.Controls["listBoxResults"]).Items);
				// The order of the results depends on which page loads first, so it is sorted
				// before comparing.
				arFound.Sort();
				Assert.Equal(new object[] { "info@site.test", "sales@site.test" }, arFound.ToArray());
			}
		}

		[Theory]
		// Except false keeps only the links that match.
		[InlineData("a\\.html$", false, "index.html", "index.html(a.html(sub/d.html(sub/e.html)))")]
		// A rule is applied only on the page whose address is its source address.
		[InlineData("\\.png$", true, "a.html", "index.html(a.html(sub/d.html(sub/e.html)),b.html,c.html,logo.png)")]
		public void LinkExceptionRules(string sRegExp, bool bExcept, string sSourcePage, string sTree)
		{
			using(CFormMain form = Crawl(sRegExp, bExcept, sSourcePage))
			{
				Assert.Equal(sTree, Tree(((TreeView)form.Controls["treeView"]).Nodes));
			}
		}

		[Fact]
		public void AboutNamesTheProgramAndItsMakerAndAClickClosesIt()
		{
			using(CFormAbout form = new CFormAbout())
			{
				form.Show();
				string sTexts = "";
				foreach(Control control in form.Controls)
				{
					sTexts += control.Text + "\n";
				}
				Assert.Contains(CConfiguration.m_sName, sTexts);
				Assert.Contains("Version " + CConfiguration.m_sVersion, sTexts);
				Assert.Contains(CConfiguration.m_sProgramming, sTexts);
				Assert.Contains(CConfiguration.m_sCopyright, sTexts);
				Assert.Contains(CConfiguration.m_sWeb, sTexts);

				// OnClick is protected, so reflection raises the label's Click without a mouse.
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Controls["label1"], new object[] { EventArgs.Empty });
				Assert.False(form.Visible);
			}
		}

		[Fact]
		public void SearchExceptionFalseKeepsOnlyMatchingTextAndTheTextIsCleared()
		{
			CConfiguration.AddSearch("{" + Guid.NewGuid() + "}", "([\\w.]+@[\\w.]+)", 1, false);
			string sId = "{" + Guid.NewGuid() + "}";
			CConfiguration.AddSearchExcept(sId, "\\.test$", true, false);
			// The same Id again, as when the settings are read again, takes the new Except.
			CConfiguration.AddSearchExcept(sId, "\\.test$", false, false);
			CSource source = new CSource("http://127.0.0.1/");
			source.m_sText = "info@site.test nobody@example.com";

			source.CheckAndClear();

			Assert.Equal(new object[] { "info@site.test" }, CConfiguration.m_arResults.ToArray());
			// CheckAndClear sets the page text to null after searching it.
			Assert.Null(source.m_sText);
		}

		[Fact]
		public void ANodeDeletesItsOwnKeyFromTheList()
		{
			CChaosEnumerator pList = new CChaosEnumerator();
			pList.Add("a");
			pList.Add("b");
			Assert.True(pList.Find("b").Delete());
			Assert.Equal(new object[] { "a" }, pList.GetArray().ToArray());
		}

		[Fact]
		public void AStoredValueReadsBackAsItWasWritten()
		{
			string s = "C:\\new\\table\\\r\n\t";
			Assert.Equal(s, CConfiguration.GetUnsafeString(CConfiguration.GetSafeString(s)));
		}
	}
}
