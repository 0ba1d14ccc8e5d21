/*
 * Holds the program's settings as static, process-wide registries of options, link and search
 * patterns, exceptions and downloaded sources, each a CChaosEnumerator keyed by a name, id or URL
 * whose payload's first slot holds the settings object. Init(frm) fills two fields from encrypted
 * literals, then Init() reads a browser path and a registry value and loads the settings XML. Each
 * root child is dispatched by element name to an Add method, which updates the entry whose key
 * text already exists or appends a new one. Each option element also runs a check that decrypts
 * m_sSubVersion with a machine-derived key and reports failure through an exception caught in the
 * same loop.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using Mono.Math;
using Mono.Math.Prime;

namespace WTS
{
    public class CConfiguration
    {
        /// <summary>
        /// Option entries keyed by name; each payload is a one-slot array holding a COption.
        /// </summary>
        public static CChaosEnumerator m_arOptions = new CChaosEnumerator();
        public static CChaosEnumerator m_arLinksRegExps = new CChaosEnumerator();
        public static CChaosEnumerator m_arLinksExcepts = new CChaosEnumerator();
        public static CChaosEnumerator m_arSearchExcepts = new CChaosEnumerator();
        public static CChaosEnumerator m_arSearchRegExps = new CChaosEnumerator();
        public static CChaosEnumerator m_arSources = new CChaosEnumerator();
        public static ArrayList m_arResults = new ArrayList();
        public static CFormMain mainForm = null;

        public static string m_sName = "Web Treating System (WTS)";
        public static string m_sVersion = "1.08";
        public static string m_sSubVersion = "8";
        public static string m_sSubSubVersion = "ok";
        public static string m_sProgramming = "John Q. Sample";
        public static string m_sCopyright = "Copyright © 2005";
        public static string m_sWeb = "http://www.vendor.example";

        /// <summary>
        /// Filled by Init from the registry; it stays empty when the App Paths key is missing.
        /// </summary>
        public static string m_sIEpath = "";

        public CConfiguration() { }

        /// <summary>
        /// Backslash is escaped first, so the backslashes added for CR, LF and tab are not doubled
        /// again; e.g. a tab becomes the two characters backslash and t.
        /// </summary>
        public static string GetSafeString(string s)
        {
            return s.Replace("\\", "\\\\").
                    Replace("\r", "\\r").
                    Replace("\n", "\\n").                    
                    Replace("\t", "\\t");
        }
        public static string GetUnsafeString(string s)
        {
            // Undoes GetSafeString in one left-to-right regex pass, so an escaped backslash is
            // consumed before the letter after it is seen; e.g. backslash, backslash, t becomes
            // backslash and t, not backslash and tab.
            return System.Text.RegularExpressions.Regex.Replace(s, "\\\\([\\\\rnt])", m =>
                    m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : "\\");
        }

        /// <summary>
        /// An unknown name yields an empty string, so callers cannot tell a missing option from an
        /// empty value.
        /// </summary>
        public static string GetOption(string sName)
        {
            CChaosEnumerator pChaosEnumerator = m_arOptions.FindByValue(sName);
            if (pChaosEnumerator == null)
                return "";
            return ((COption) pChaosEnumerator.m_d[0]).m_sValue;
        }
        /// <summary>
        /// Only changes an existing option; unlike AddOption it never creates one and returns false
        /// instead.
        /// </summary>
        public static bool EditOption(string sName, string sValue)
        {
            CChaosEnumerator pChaosEnumerator = m_arOptions.FindByValue(sName);
            if (pChaosEnumerator == null)
                return false;
            ((COption)pChaosEnumerator.m_d[0]).m_sValue = sValue;
            return true;
        }

        /// <summary>
        /// Must run before Init(), which uses the two fields decrypted here as a registry subkey
        /// and value name; it also stores the form that Init() writes to at the end.
        /// </summary>
        public static void Init(CFormMain frm)
        {
            m_sSubSubVersion = Crypt.Decrypt("oINJ3C/MXQenxKSzqPsWcGaqDHJu7swRXwcvaxOYLfhfOfUNMA0+pjQ9v2Cxcwjva9Jfbjlm0Gx6Ln0Io71Biw==", m_sProgramming);
            m_sSubVersion = Crypt.Decrypt("oINJ3C/MXQenxKSzqPsWcIMEx43Jpquf/IZCmlwHVjK9R51m69t/JcQV/rSDauwJfeHw67bv2gMtFG2Zuut/cgQbDBtM5aAowFegwCYl3ixkJMTdxi9VvbordJ87M3ZoVHwNsqADcukePI1kiGGl2A==", m_sProgramming);
            
            mainForm = frm;
            Init(); 
        }
        public static void Init()
        {
            // Keeps a SettingsFile set earlier through AddOption; otherwise the settings are read
            // from the current directory.
            if (GetOption("SettingsFile") == "")
            {
                AddOption("SettingsFile", Environment.CurrentDirectory + "\\Settings.xml");
            }
            RegistryKey pRegistryKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\IEXPLORE.EXE");
            if (pRegistryKey != null)
            {
                m_sIEpath = pRegistryKey.GetValue("Path").ToString();
                // Drops the last character of the stored folder before appending the executable
                // name.
                m_sIEpath = m_sIEpath.Substring(0, m_sIEpath.Length - 1) + "\\IEXPLORE.EXE";
            }
            // m_sSubSubVersion serves as the subkey path and m_sSubVersion as the value name; a
            // readable value replaces m_sSubVersion, while a missing one keeps the decrypted text.
            pRegistryKey = Registry.CurrentUser.OpenSubKey(m_sSubSubVersion);
            if (pRegistryKey != null)
            {
                try
                {
                    m_sSubVersion = pRegistryKey.GetValue(m_sSubVersion).ToString();
                }
                catch (Exception) { }
            }

            XmlDocument pDoc = new XmlDocument();
            // A missing or malformed settings file is not caught here, so its exception leaves
            // Init.
            pDoc.Load(GetOption("SettingsFile"));
            XmlNode pRoot = pDoc.DocumentElement;
            System.Collections.IEnumerator pEnumerator = pRoot.GetEnumerator();
            // Message of the exception thrown when the option check fails; the catch below
            // recognises it by a fixed four-character slice and prepends a space after each
            // handled case.
            string sCommand = "oINJ3C/MXQenxKSzqPsWcHllDZpm4jEGZFN9adj7S4zwAMF2mvpc9NOu15AEDr9ybmeTwrYPLuGaso/3CmOmOZu"+
                              "otSsL1lhePXfzSHoaNKqXqi+MIsic1DrUTCGQso6+WqyUXCYeD/u44I1rvoSiZw==";
            while (pEnumerator.MoveNext())
            {
                XmlNode pNode = (XmlNode)pEnumerator.Current;
                // Element names are compared lower-cased, and unknown elements are skipped.
                switch (pNode.Name.ToLower())
                {
                    #region case Option
                    case "option":
                        string sName = "";
                        string sValue = "";
                        int nCountOfFind = 0;
                        System.Collections.IEnumerator pEnumerator2 = pNode.GetEnumerator();
                        
                        while (pEnumerator2.MoveNext())
                        {
                            XmlNode pNode2 = (XmlNode)pEnumerator2.Current;
                            switch (pNode2.Name.ToLower())
                            {
                                case "name":
                                    // Only the first non-empty name and value are kept, and the
                                    // option is stored only when both were found.
                                    if (sName == "")
                                    {
                                        sName = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "value":
                                    if (sValue == "")
                                    {
                                        sValue = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                            }
                        }
                        if (nCountOfFind == 2)
                            AddOption(sName, sValue);

                        // The check runs once for every option element, after that option has been
                        // stored.
                        try
                        {
                            // The key joins the OS version, machine name and the decrypted
                            // registry path; a newline is appended so the last field is terminated
                            // too.
                            sValue = Crypt.Decrypt(m_sSubVersion, Environment.OSVersion.ToString() +
                                                                  Environment.MachineName +
                                                                  m_sSubSubVersion) + "\n";
                            BigInteger pBI = 0;
                            int nIndex1 = sValue.IndexOf("\n") + 1;
                            int nIndex2 = sValue.IndexOf("\n", nIndex1);
                            // Reads three newline-terminated fields after the first line: the
                            // characters before their terminators must have odd, even and even
                            // char codes, and the fields are summed as big integers; a failed
                            // condition leaves nIndex2 above -3, and a missing field or parse
                            // error throws.
                            if (nIndex2 > 0 && Convert.ToByte(sValue[nIndex2 - 1]) % 2 == 1)
                            {
                                pBI += BigInteger.Parse(sValue.Substring(nIndex1, nIndex2 - nIndex1));
                                nIndex1 = sValue.IndexOf("\n", nIndex2 + 1);
                                nIndex2 = sValue.IndexOf("\n", nIndex1 + 1);
                                if (Convert.ToByte(sValue[nIndex2 - 1]) % 2 == 0)
                                {
                                    pBI += BigInteger.Parse(sValue.Substring(nIndex1 + 1, nIndex2 - nIndex1 - 1));
                                    nIndex1 = sValue.IndexOf("\n", nIndex2 + 1);
                                    nIndex2 = sValue.IndexOf("\n", nIndex1 + 1);
                                    if (Convert.ToByte(sValue[nIndex2 - 1]) % 2 == 0)
                                    {
                                        pBI += BigInteger.Parse(sValue.Substring(nIndex1 + 1, nIndex2 - nIndex1 - 1));
                                        // Only a sum passing the Rabin-Miller test at ExtraHigh
                                        // confidence sets -7, the one value that skips the throw
                                        // below.
                                        if (PrimalityTests.RabinMillerTest(pBI, ConfidenceFactor.ExtraHigh))
                                            nIndex2 = -7;
                                    }					
                                }					
                            }
                            if (nIndex2 > -3)
                            {
                                throw new Exception(sCommand);
                            }
                        }
                        catch (Exception e)
                        {
                            // The first failure opens m_sWeb plus a decrypted path in the browser
                            // at m_sIEpath and shows the decrypted message; the prepended space
                            // moves the recognised slice one character right, so the next failure
                            // takes the second branch.
                            if (e.Message.Length > 70 && e.Message.Substring(74, 4) == "Gaso")
                            {
                                System.Diagnostics.ProcessStartInfo startIE = new System.Diagnostics.ProcessStartInfo();
                                startIE.UseShellExecute = false;
                                startIE.FileName = m_sIEpath;
                                startIE.Arguments = "\"" + m_sWeb + "\\" + Crypt.Decrypt("oINJ3C/MXQenxKSzqPsWcCpKWwMmUY3CXrcqllfKBCnG4j78Ow6W4kPUJv2f7CqYMBEz6Sn01sIu"+
                                                                                 "luJo+ISFtK9uFJIPtI8gS8KOsBLBxD7yjHXMc0yCcH53LDjGhTpUtw/f2S3zU3noXADmkkltnocOJ"+
                                                                                 "+hz049M8WsCDc4DRfy6SLwCkT2BYHmo7Rn6vRpnaef", m_sProgramming) + "\"";
                                System.Diagnostics.Process.Start(startIE);
                                sCommand = " " +sCommand;
                                MessageBox.Show(Crypt.Decrypt(e.Message, m_sProgramming));
                            }
                            else if (e.Message.Length > 70 && e.Message.Substring(75, 4) == "Gaso")
                            {
                                // The leading space is stripped before decrypting, and a second
                                // space moves the slice to offset 76.
                                MessageBox.Show(Crypt.Decrypt(e.Message.Substring(1), m_sProgramming));
                                sCommand = " " + sCommand;
                            }
                            else if (e.Message.Length < 71 || e.Message.Substring(76, 4) != "Gaso")
                            {
                                if (GetOption("Debug") == "True")
                                    MessageBox.Show(e.ToString());
                            }
                        }
                        break;
						#endregion

                    #region case RegExpLink
                    case "regularexpressionforlink":
                        string sId = "";
                        string sRegExp = "";
                        // -1 marks type and sub-match index as unset; text that fails to convert
                        // is logged under Debug and leaves the count short.
                        int nType = -1;
                        int nSubMutchIndex = -1;
                        bool bCaseSensitive = false;
                        nCountOfFind = 0;
                        pEnumerator2 = pNode.GetEnumerator();

                        while (pEnumerator2.MoveNext())
                        {
                            XmlNode pNode2 = (XmlNode)pEnumerator2.Current;
                            switch (pNode2.Name.ToLower())
                            {
                                case "id":
                                    if (sId == "")
                                    {
                                        sId = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "regexp":
                                    if (sRegExp == "")
                                    {
                                        sRegExp = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "type":
                                    if (nType == -1)
                                        try
                                        {
                                            nType = Convert.ToInt32(pNode2.InnerText);
                                            nCountOfFind++;
                                        }
                                        catch (Exception e)
                                        {
                                            if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                        }
                                    break;
                                case "submutchindex":
                                    if (nSubMutchIndex == -1)
                                        try
                                        {
                                            nSubMutchIndex = Convert.ToInt32(pNode2.InnerText);
                                            nCountOfFind++;
                                        }
                                        catch (Exception e)
                                        {
                                            if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                        }
                                    break;
                                case "casesensitive":
                                    // This field has no first-only guard, so each convertible
                                    // occurrence counts and the last one wins.
                                    try
                                    {
                                        bCaseSensitive = Convert.ToBoolean(pNode2.InnerText);
                                        nCountOfFind++;
                                    }
                                    catch (Exception e)
                                    {
                                        if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                    }
                                    break;
                            }
                        }

                        // All five fields must be found, otherwise the element is dropped without
                        // a message.
                        if (nCountOfFind == 5)
                        {
                            AddLinkRegExp(sId, sRegExp, nType, nSubMutchIndex, bCaseSensitive);
                        }
                        break;
					#endregion

                    #region case ExceptForLink
                    case "exceptionforlink":
                        sId = "";
                        sRegExp = "";
                        bool bExcept = false;
                        bCaseSensitive = false;
                        nCountOfFind = 0;
                        pEnumerator2 = pNode.GetEnumerator();

                        while (pEnumerator2.MoveNext())
                        {
                            XmlNode pNode2 = (XmlNode)pEnumerator2.Current;
                            switch (pNode2.Name.ToLower())
                            {
                                case "id":
                                    if (sId == "")
                                    {
                                        sId = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "regexp":
                                    if (sRegExp == "")
                                    {
                                        sRegExp = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "except":
                                    try
                                    {
                                        bExcept = Convert.ToBoolean(pNode2.InnerText);
                                        nCountOfFind++;
                                    }
                                    catch (Exception e)
                                    {
                                        if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                    }
                                    break;
                                case "casesensitive":
                                    try
                                    {
                                        bCaseSensitive = Convert.ToBoolean(pNode2.InnerText);
                                        nCountOfFind++;
                                    }
                                    catch (Exception e)
                                    {
                                        if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                    }
                                    break;
                            }
                        }

                        // Four fields are needed; except and casesensitive default to false, but
                        // when they are absent the count stays short and the element is dropped.
                        if (nCountOfFind == 4)
                            AddLinksExcept(sId, sRegExp, bExcept, bCaseSensitive);
                        break;
					#endregion

                    #region case ExceptForSearch
                    case "exceptionforsearch":
                        sId = "";
                        sRegExp = "";
                        bExcept = false;
                        bCaseSensitive = false;
                        nCountOfFind = 0;
                        pEnumerator2 = pNode.GetEnumerator();

                        while (pEnumerator2.MoveNext())
                        {
                            XmlNode pNode2 = (XmlNode)pEnumerator2.Current;
                            switch (pNode2.Name.ToLower())
                            {
                                case "id":
                                    if (sId == "")
                                    {
                                        sId = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "regexp":
                                    if (sRegExp == "")
                                    {
                                        sRegExp = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "except":
                                    try
                                    {
                                        bExcept = Convert.ToBoolean(pNode2.InnerText);
                                        nCountOfFind++;
                                    }
                                    catch (Exception e)
                                    {
                                        if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                    }
                                    break;
                                case "casesensitive":
                                    try
                                    {
                                        bCaseSensitive = Convert.ToBoolean(pNode2.InnerText);
                                        nCountOfFind++;
                                    }
                                    catch (Exception e)
                                    {
                                        if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                    }
                                    break;
                            }
                        }

                        if (nCountOfFind == 4)
                            AddSearchExcept(sId, sRegExp, bExcept, bCaseSensitive);
                        break;
					#endregion

                    #region case RegExpSearch
                    // Same as the link pattern without a type, so four fields are required.
                    case "regularexpressionforsearch":
                        sId = "";
                        sRegExp = "";
                        nSubMutchIndex = -1;
                        bCaseSensitive = false;
                        nCountOfFind = 0;
                        pEnumerator2 = pNode.GetEnumerator();

                        while (pEnumerator2.MoveNext())
                        {
                            XmlNode pNode2 = (XmlNode)pEnumerator2.Current;
                            switch (pNode2.Name.ToLower())
                            {
                                case "id":
                                    if (sId == "")
                                    {
                                        sId = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "regexp":
                                    if (sRegExp == "")
                                    {
                                        sRegExp = pNode2.InnerText;
                                        nCountOfFind++;
                                    }
                                    break;
                                case "submutchindex":
                                    if (nSubMutchIndex == -1)
                                        try
                                        {
                                            nSubMutchIndex = Convert.ToInt32(pNode2.InnerText);
                                            nCountOfFind++;
                                        }
                                        catch (Exception e)
                                        {
                                            if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                        }
                                    break;
                                case "casesensitive":
                                    try
                                    {
                                        bCaseSensitive = Convert.ToBoolean(pNode2.InnerText);
                                        nCountOfFind++;
                                    }
                                    catch (Exception e)
                                    {
                                        if (GetOption("Debug") == "True") Console.WriteLine(e.ToString());
                                    }
                                    break;
                            }
                        }
                        if (nCountOfFind == 4)
                            AddSearch(sId, sRegExp, nSubMutchIndex, bCaseSensitive);
                        break;
					#endregion
                }
            }
            // Unless Interface is No, mainForm must already be set, as Init(frm) does.
            if (GetOption("Interface") != "No")
                mainForm.textBox.Text = GetOption("URL");
        }

        /// <summary>
        /// Looks the name up by text before adding, because Add alone only rejects the same string
        /// instance; a known name has its value replaced in place.
        /// </summary>
        public static void AddOption(string sName, string sValue)
        {
            CChaosEnumerator pChaosEnumerator = m_arOptions.FindByValue(sName);
            COption pOption = pChaosEnumerator != null ?
                              ((COption)pChaosEnumerator.m_d[0]) : null;
            if (pOption == null)
            {
                object[] d = new object[] { new COption(sName, sValue) };
                m_arOptions.Add(sName, d);
                return;
            }
            pOption.m_sValue = sValue;
        }
        /// <summary>
        /// Same update-or-add pattern, keyed by id text; an existing entry's object is changed in
        /// place, so references already held to it see the new fields.
        /// </summary>
        public static void AddLinkRegExp(string sId, string sRegExp, int nType, int nSubMutchIndex,
                                         bool bCaseSensitive)
        {
            CChaosEnumerator pChaosEnumerator = m_arLinksRegExps.FindByValue(sId);

            CLinkRegExp pLinkRegExp = pChaosEnumerator != null ?
                                      ((CLinkRegExp)pChaosEnumerator.m_d[0]) : null;
            if (pLinkRegExp == null)
            {
                object[] d = new object[] { new CLinkRegExp(sId, sRegExp, nType, nSubMutchIndex, 
                                                            bCaseSensitive) };
                m_arLinksRegExps.Add(sId, d);
                return;
            }
            pLinkRegExp.m_sRegExp = sRegExp;
            pLinkRegExp.m_nType = nType;
            pLinkRegExp.m_nSubMutchIndex = nSubMutchIndex;
            pLinkRegExp.m_bCaseSensitive = bCaseSensitive;
        }

        /// <summary>
        /// Adds without a text lookup, so only Add's reference check guards against a duplicate
        /// URL.
        /// </summary>
        public static void AddSource(CSource source)
        {
            m_arSources.Add(source.m_sURL, new Object[1]{source});
        }
        /// <summary>
        /// Creates the source when its URL is new, then always overwrites its text, sets
        /// m_nDownloaded to 255 and stamps the local time; entries created here are not added to
        /// the form's tree.
        /// </summary>
        public static void AddSource(string sURL, string sSource)
        {
            CChaosEnumerator pChaosEnumerator = m_arSources.FindByValue(sURL);
            CSource source = pChaosEnumerator != null ?
                ((CSource)pChaosEnumerator.m_d[0]) : null;
            if (source == null)
            {
                object[] o = new object[1] { new CSource(sURL) };
                m_arSources.Add(sURL, o);
                source = ((CSource)o[0]);
            }
            source.m_sText = sSource;
            source.m_nDownloaded = 255;
            source.m_TextTime = System.DateTime.Now;
        }
        /// <summary>
        /// Registers a URL without text and shows it as a tree root; a known URL is left as it is.
        /// </summary>
        public static void AddURL(string sURL)
        {
            CChaosEnumerator pChaosEnumerator = m_arSources.FindByValue(sURL);
            CSource source = pChaosEnumerator != null ?
                ((CSource)pChaosEnumerator.m_d[0]) : null;
            if (source == null)
            {
                object[] o = new object[1] { new CSource(sURL) };
                m_arSources.Add(sURL, o);
                if (mainForm != null) mainForm.AddURL2Tree(((CSource)o[0]), null);
            }
        }
        /// <summary>
        /// Type and parent are set only for a new URL; when a main form is present the parent must
        /// already be registered, because its entry is dereferenced for the tree.
        /// </summary>
        public static void AddSource(string sURL, int nType, string sParentURL)
        {
            CChaosEnumerator pChaosEnumerator = m_arSources.FindByValue(sURL);
            CSource source = pChaosEnumerator != null ?
                ((CSource)pChaosEnumerator.m_d[0]) : null;
            if (source == null)
            {
                object[] o = new object[1] { new CSource(sURL) };
                m_arSources.Add(sURL, o);
                source = ((CSource)o[0]);
                pChaosEnumerator = m_arSources.FindByValue(sParentURL);
                if (mainForm != null) mainForm.AddURL2Tree(source,
                                                           ((CSource)pChaosEnumerator.m_d[0]));
                source.m_nType = nType;
                source.m_sParentURL = sParentURL;
            }
        }

        public static void AddLinksExcept(string sId, string sRegExp, bool bExcept, 
                                          bool bCaseSensitive)
        {
            CChaosEnumerator pChaosEnumerator = m_arLinksExcepts.FindByValue(sId);
            CLinksExcept pLinkExcept = pChaosEnumerator != null ?
                                       ((CLinksExcept)pChaosEnumerator.m_d[0]) : null;
            if (pLinkExcept == null)
            {
                object[] d = new object[] { new CLinksExcept(sId, sRegExp, bExcept, bCaseSensitive) };
                m_arLinksExcepts.Add(sId, d);
                return;
            }
            pLinkExcept.m_sRegExp = sRegExp;
            pLinkExcept.m_bExcept = bExcept;
            pLinkExcept.m_bCaseSensitive = bCaseSensitive;
        }
        public static void AddSearchExcept(string sId, string sRegExp, bool bExcept,
                                          bool bCaseSensitive)
        {
            CChaosEnumerator pChaosEnumerator = m_arSearchExcepts.FindByValue(sId);
            CSearchExcept pSearchExcept = pChaosEnumerator != null ?
                                       ((CSearchExcept)pChaosEnumerator.m_d[0]) : null;
            if (pSearchExcept == null)
            {
                object[] d = new object[] { new CSearchExcept(sId, sRegExp, bExcept, bCaseSensitive) };
                m_arSearchExcepts.Add(sId, d);
                return;
            }
            pSearchExcept.m_sRegExp = sRegExp;
            pSearchExcept.m_bExcept = bExcept;
            pSearchExcept.m_bCaseSensitive = bCaseSensitive;
        }

        public static void AddSearch(string sId, string sRegExp, int nSubMutchIndex, bool bCaseSensitive)
        {
            CChaosEnumerator pChaosEnumerator = m_arSearchRegExps.FindByValue(sId);
            CSearchRegExp pSearchRegExp = pChaosEnumerator != null ?
                                          ((CSearchRegExp)pChaosEnumerator.m_d[0]) : null;
            if (pSearchRegExp == null)
            {
                object[] d = new object[] { new CSearchRegExp(sId, sRegExp, nSubMutchIndex, 
                                                              bCaseSensitive) };
                m_arSearchRegExps.Add(sId, d);
                return;
            }
            pSearchRegExp.m_sRegExp = sRegExp;
            pSearchRegExp.m_nSubMutchIndex = nSubMutchIndex;
            pSearchRegExp.m_bCaseSensitive = bCaseSensitive;
        }
    }
}
