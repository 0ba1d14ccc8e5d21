namespace WTS
{
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;

	/// <summary>
	/// A page: its address, and its text from download until it has been searched.
	/// </summary>
	public class CSource
	{
		public string m_sURL;
		public string m_sText = null;
		/// <summary>
		/// 0 until its download starts, 0xFF once its text is in.
		/// </summary>
		public int m_nDownloaded = 0;
		public DateTime m_TextTime;
		public int m_nType = 0;
		public string m_sParentURL = "";
		public bool m_bParsed = false;

		public CSource(string sURL)
		{
			m_sURL = sURL;
		}

		public string GetURL()
		{
			return m_sURL;
		}

		/// <summary>
		/// Searches the text with each search pattern, adds what no search exception rejects to
		/// CConfiguration.m_arResults, then clears the text.
		/// </summary>
		public void CheckAndClear()
		{
			ArrayList arRegExp = CConfiguration.m_arSearchRegExps.GetValuesArray();
			ArrayList arExceptFromSearch = CConfiguration.m_arSearchExcepts.GetValuesArray();

			for(int k=0; k<arRegExp.Count; k++)
			{
				CSearchRegExp tmpRegExp = (CSearchRegExp)((object[])arRegExp[k])[0];

				Regex r = new Regex(tmpRegExp.m_sRegExp, ((tmpRegExp.m_bCaseSensitive?RegexOptions.None:RegexOptions.IgnoreCase) | RegexOptions.Multiline));
				MatchCollection mc = r.Matches(m_sText);
				for(int j=0; j<mc.Count; j++)
				{
					string sFound = mc[j].Groups[tmpRegExp.m_nSubMutchIndex].Value;
					if(sFound == "")
					{
						continue;
					}

					// The text is kept when the match result differs from m_bExcept. Once one rule
					// rejects it, later rules are skipped.
					bool bCondition = true;
					for(int e=0; bCondition && e<arExceptFromSearch.Count; e++)
					{
						CSearchExcept tmpExceptFromSearch = (CSearchExcept)((object[])arExceptFromSearch[e])[0];
						Regex rExcept = new Regex(tmpExceptFromSearch.m_sRegExp, ((tmpExceptFromSearch.m_bCaseSensitive?RegexOptions.None:RegexOptions.IgnoreCase) | RegexOptions.Multiline));
						bCondition = !(rExcept.IsMatch(sFound) == tmpExceptFromSearch.m_bExcept);
					}

					if(bCondition)
					{
						CConfiguration.m_arResults.Add(sFound);
					}
				}
			}

			m_sText = null;
		}
	}
}
