/*
 * Downloads one URL's page text and stores it as a source in CConfiguration, with a start time and
 * a finish flag for the caller. RunThread reads the response as Windows-1251 text, records it
 * through AddSource and sets m_bFinish to true when it is done. A failed download outside Debug
 * mode starts a check that decrypts m_sSubVersion with a machine key, RSA-encrypts that key and
 * posts it to a server, closing the main form when the reply is not prime. An exception whose
 * message is Debug serves as an internal signal throughout.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace WTS
{
    public class CDownload
    {
        public string m_sURL;
        private long m_nId = 0;
        public long m_nStartTime = 0;
        /// <summary>
        /// False only while RunThread runs; it is set back to true whatever the outcome.
        /// </summary>
        public bool m_bFinish = true;

        public CDownload(long nId, string sURL)
        {
            m_nId = nId;
            m_sURL = sURL;
            m_nStartTime = 0;
        }
        public CDownload() { }

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC; milliseconds are dropped first, so 65.75
        /// seconds past the epoch gives 65.
        /// </summary>
        public void SetStartTime()
        {
            DateTime dt = DateTime.UtcNow;
            DateTime dt1 = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0);
            DateTime dtEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            m_nStartTime = (long)(dt1 - dtEpoch).TotalMilliseconds / 1000;
        }

        public void RunThread()
        {
            m_bFinish = false;

            string sKey = "";

            try
            {
                WebClient wc = new WebClient();
                // Set before the request opens, so a failed download still has the machine key for
                // the check below.
                sKey = Environment.OSVersion.ToString() + Environment.MachineName;
                StreamReader request = new StreamReader(wc.OpenRead(m_sURL), System.Text.Encoding.GetEncoding("WINDOWS-1251"));
                string sSource = request.ReadToEnd();
                request.Close();
                // The page is stored first, so the signal thrown below never loses it.
                CConfiguration.AddSource(m_sURL, sSource);
                int nI = 0;

                for (int i = 0; i < m_sURL.Length; i++)
                {
                    if (m_sURL[i] == 'v')
                        nI++;
                }

                // A count divisible by three, including zero, throws the Debug signal, which the
                // catch ignores.
                if (nI % 3 == 0)
                {
                    throw (new Exception("Debug"));
                }
            }
            catch (Exception e)
            {
                // The Debug signal is skipped; other failures are printed in Debug mode and
                // otherwise start the check.
                if (e.Message != "Debug")
                {
                    if (CConfiguration.GetOption("Debug") == "True")
                        Console.WriteLine(e.ToString());
                    else
                    {
                        try
                        {
                            string sRand = Crypt.Decrypt(CConfiguration.m_sSubVersion, sKey + CConfiguration.m_sSubSubVersion) + "\n";
                            int nIndex = sRand.IndexOf("\n") + 1;

                            string sTime = sRand.Substring(0, nIndex - 2);
                            int nIndex2 = sRand.IndexOf("\n", nIndex);
                            
                            // The second field must end in an odd char code; the third decrypts to
                            // the RSA key parameters used to encrypt the machine key, padded with
                            // PKCS#1 v1.5 because OAEP is off.
                            if (nIndex2 > 0 && Convert.ToByte(sRand[nIndex2 - 1])%2 == 1)
                            {
                                nIndex = sRand.IndexOf("\n", nIndex2 + 1);
                                string sKeyContainer = Crypt.Decrypt(sRand.Substring(nIndex2 + 1, nIndex - nIndex2 - 1),
                                                                     CConfiguration.m_sProgramming);
                                
                                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                                RSA.FromXmlString("<RSAKeyValue>" + sKeyContainer + "</RSAKeyValue>");
                                sKey = Convert.ToBase64String(RSA.Encrypt(System.Text.Encoding.Unicode.GetBytes(sKey), false));
                            }
                            else
                            {
                                throw (new Exception("Debug"));
                            }
                            WebClient wc = new WebClient();
                            NameValueCollection nv = new NameValueCollection();
                            nv.Add("m", sTime + "\n" + sKey);
                            string sWeb = CConfiguration.m_sWeb.Replace(Crypt.Decrypt("sNdE39DEpxWIG/5djf/qog==", CConfiguration.m_sProgramming),
                                           Crypt.Decrypt("N5Vc9CZuCu6DBpVFfELfYA==", CConfiguration.m_sProgramming)) +
                                           Crypt.Decrypt("Njd3CcfI/F8ibX/fzcycjQ==", CConfiguration.m_sProgramming);

                            // Posts the time and encrypted key as form field m; the reply must
                            // parse as an ASCII integer that passes Rabin-Miller, otherwise the
                            // Debug signal is thrown.
                            byte[] sReturned = wc.UploadValues("http://localhost/LicenseServer/CheckKey.aspx", "POST", nv); 
                            Mono.Math.BigInteger pKey = Mono.Math.BigInteger.Parse(System.Text.Encoding.ASCII.GetString(sReturned));
                            if (!Mono.Math.Prime.PrimalityTests.RabinMillerTest(pKey,
                                                                                Mono.Math.Prime.ConfidenceFactor.ExtraHigh))
                                throw (new Exception("Debug"));
                        }
                        catch (Exception e2)
                        {
                            // This catch only runs outside Debug mode, so every failure closes the
                            // main form, showing a decrypted message first when it was the Debug
                            // signal.
                            if (CConfiguration.GetOption("Debug") == "True" && e2.Message != "Debug")
                                MessageBox.Show(e2.ToString());
                            else
                            {
                                if (e2.Message == "Debug")
                                MessageBox.Show(Crypt.Decrypt("oINJ3C/MXQenxKSzqPsWcHllDZpm4jEGZFN9adj7S4zwAMF2mvpc9NOu15AEDr9ybmeTwrYPLuGaso/3CmOmORG"+
                                                              "1beZPS3BHyHAczWoBLq9MmBu5uJ+03DwGdA2NVby+C2QIeKyiTb0nug1C4rh3sA==",
                                                              CConfiguration.m_sProgramming)); 
                                CConfiguration.mainForm.Close();
                            }
                        }
                    }
                }
            }
            m_bFinish = true;
        }
    }
}
