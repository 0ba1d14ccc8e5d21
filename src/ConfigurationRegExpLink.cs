/*
 * Plain data holders for regular-expression rules and for name/value options. Each rule class
 * takes its identifier as a string and parses it into a Guid when it is constructed. CLinksExcept
 * adds a source page to the exception rule it inherits from.
 */
using System;
using System.Windows.Forms;


namespace WTS
{
	public class CLinkRegExp
	{
        private Guid m_nId;
        public string m_sRegExp;
        public int m_nType;
        public int m_nSubMutchIndex;
        public bool m_bCaseSensitive;

        /// <summary>
        /// The sId string must be in a format that the Guid constructor accepts. Otherwise
        /// construction throws a FormatException, or an ArgumentNullException for null, and no
        /// object is created.
        /// </summary>
        public CLinkRegExp(string sId, string sRegExp, int nType, int nSubMutchIndex, bool bCaseSensitive)
        {
            m_nId = new Guid(sId);
            m_sRegExp = sRegExp;
            m_nType = nType;
            m_nSubMutchIndex = nSubMutchIndex;
            m_bCaseSensitive = bCaseSensitive;
        }
	}
	
	public class CSearchRegExp
	{
        private Guid m_nId;
        public string m_sRegExp;
        public int m_nSubMutchIndex;
        public bool m_bCaseSensitive;

        public CSearchRegExp(string sId, string sRegExp, int nSubMutchIndex, bool bCaseSensitive)
        {
            m_nId = new Guid(sId);
            m_sRegExp = sRegExp;
            m_nSubMutchIndex = nSubMutchIndex;
            m_bCaseSensitive = bCaseSensitive;
        }
	}
	
	public class CSearchExcept
	{
        private Guid m_nId;
        public string m_sRegExp;
        public bool m_bCaseSensitive;
        public bool m_bExcept;

        /// <summary>
        /// Argument order matters here: bExcept comes before bCaseSensitive, and CLinksExcept
        /// passes the two through in that same order.
        /// </summary>
        public CSearchExcept(string sId, string sRegExp, bool bExcept, bool bCaseSensitive)
        {
            m_nId = new Guid(sId);
            m_sRegExp = sRegExp;
            m_bExcept = bExcept;
            m_bCaseSensitive = bCaseSensitive;
        }
	}

	public class CLinksExcept : CSearchExcept
	{
        /// <summary>
        /// The page whose links the rule applies to.
        /// </summary>
        public string m_sSourceURL;

        /// <summary>
        /// m_sSourceURL is not set by this constructor, so it stays null until the caller assigns
        /// it.
        /// </summary>
        public CLinksExcept(string sId, string sRegExp, bool bExcept, bool bCaseSensitive)
            : base(sId, sRegExp, bExcept, bCaseSensitive)
        {
        }
	}

	public class COption
	{
        public string m_sName;
        public string m_sValue;

        /// <summary>
        /// Both strings are stored exactly as given, with no null or empty check.
        /// </summary>
        public COption(string sName, string sValue)
        {
            m_sName = sName;
            m_sValue = sValue;
        }
	}
}
