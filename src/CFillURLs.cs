/*
 * Runs an endless background loop that scans the text of downloaded sources with the configured
 * link patterns, turns each match into a URL and registers it through CConfiguration.AddSource.
 * Each pass takes fresh copies of the patterns (sorted by CLinksRegExpsComparer), the source keys
 * and the link exceptions, so configuration edits are picked up on the next pass. A source is
 * processed when m_nDownloaded is 0xFF and m_bParsed is false, and CheckAndClear is called once
 * all its patterns have run. An exception ends the pass; it is printed only when the Debug option
 * is "True", and then the loop starts over.
 */
namespace WTS
{
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;
	using System.Threading;

	/// <summary>
	/// Summary description for CFillURLs.
	/// </summary>
	public class CFillURLs
	{
		public CFillURLs()
		{
		}

		public void RunThread()
		{
			while(true)
			{
				try
				{
					// Collecting, waiting for finalizers and collecting again also reclaims
					// objects released by finalizers before each pass.
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();
					
					Thread.Sleep(0);
					
					ArrayList arRegExp = CConfiguration.m_arLinksRegExps.GetValuesArray();
					arRegExp.Sort(new CLinksRegExpsComparer());

					ArrayList arSrc = CConfiguration.m_arSources.GetArray();

					ArrayList arExceptFromLink = CConfiguration.m_arLinksExcepts.GetValuesArray();

					for(int i=0; i<arSrc.Count; i++)
					{
						CSource source = (CSource)CConfiguration.m_arSources.FindByValue((string)arSrc[i]).m_d[0];
						
						// m_bParsed is set before the patterns run, so a source that throws
						// midway is not rescanned and the next pass goes on to the sources after it.
						if((source.m_nDownloaded == 0xFF) && (!source.m_bParsed))
						{
							source.m_bParsed = true;
							for(int k=0; k<arRegExp.Count; k++)
							{
								CLinkRegExp tmpRegExp = (CLinkRegExp)((object[])arRegExp[k])[0];

								// A Regex is built per pattern for each source. Multiline makes ^
								// and $ match at every line of the page text.
								Regex r = new Regex(tmpRegExp.m_sRegExp, ((tmpRegExp.m_bCaseSensitive?RegexOptions.None:RegexOptions.IgnoreCase) | RegexOptions.Multiline));
								int nLinkType = tmpRegExp.m_nType;
								int nSubMutchIndex = tmpRegExp.m_nSubMutchIndex;
					
								MatchCollection mc = r.Matches(source.m_sText);
								for(int j=0; j<mc.Count; j++)
								{
									string sWeb = "";
									string sURL = source.GetURL();
									Match m = mc[j];
						
									// Only the group numbered m_nSubMutchIndex is used. An empty
									// capture is skipped.
									sWeb = m.Groups[nSubMutchIndex].Value;
						
									if(sWeb != "")
									{
										Uri uri = new Uri(sURL);
										switch(nLinkType)
										{
											case 1:
										{
												string sSite;
												int nPort;
												sSite = uri.Host;
												nPort = uri.Port;
												sURL = sURL.Substring(0, sURL.IndexOf(sSite, StringComparison.OrdinalIgnoreCase)+sSite.Length) + ":" + nPort + sWeb;
										}
												break;
										case 2:
										{
												string sSite;
												string sHref;
												int nPort;
												sSite = uri.Host;
												sHref = uri.AbsolutePath;
												nPort = uri.Port;
												char ch = sHref[sHref.Length-1];
												if((ch != '\\')&&(ch != '/'))
												{
													int nIndex = sHref.LastIndexOf('/');
													int nIndex1 = sHref.LastIndexOf('\\');
													nIndex = Math.Max(nIndex, nIndex1);
													if(nIndex > -1)
													{
														sHref = sHref.Substring(0, nIndex);
													}
												}
												if(sHref == "")
												{
													sHref = "/";
												}
												if((sHref[0] != '/')&&(sHref[0] != '\\'))
												{
													sHref = '/' + sHref;
												}
												if((sHref[sHref.Length-1] != '/')&&(sHref[sHref.Length-1] != '\\'))
												{
													sHref = sHref + '/';
												}
												sURL = sURL.Substring(0, sURL.IndexOf(sSite, StringComparison.OrdinalIgnoreCase)+sSite.Length) + ":" + nPort + sHref + sWeb;
										}
												break;
											// Any other type takes the capture as a complete URL.
											default:
												sURL = sWeb;
												break;
										}

										bool bCondition = true;

										// Only exceptions whose m_sSourceURL equals this source's
										// URL apply. A matching rule with m_bExcept true rejects
										// the URL, and a rule with m_bExcept false rejects any URL
										// it does not match. Once the URL is rejected, later rules
										// are skipped.
										for(int e=0; e<arExceptFromLink.Count; e++)
										{
											CLinksExcept tmpExceptFromLink = (CLinksExcept)((object[])arExceptFromLink[e])[0];
							
											if(bCondition && (tmpExceptFromLink.m_sSourceURL == source.GetURL()))
											{
												r = new Regex(tmpExceptFromLink.m_sRegExp, ((tmpExceptFromLink.m_bCaseSensitive?RegexOptions.None:RegexOptions.IgnoreCase) | RegexOptions.Multiline));
												bCondition = !(r.IsMatch(sURL) == tmpExceptFromLink.m_bExcept);
											}
										}
							
										if(bCondition)
										{
											CConfiguration.AddSource(sURL, nLinkType, source.GetURL());
										}
										
										Thread.Sleep(0);
									}
								}
							}
					
							source.CheckAndClear();
						}
					}
				}
				catch(Exception e)
				{
					if(CConfiguration.GetOption("Debug") == "True")
					{
						Console.WriteLine(e.ToString());
					}
				}
			}
		}
	}
}
