using System;
using System.Windows.Forms;


namespace WTS
{
	public class CLinkRegExp
	{
        private Guid m_nId;
        public string m_sRegExp;
        public int m_nType;
        /// <summary>
        /// Which captured group of a match is taken as the result.
        /// </summary>
        public int m_nSubMutchIndex;
        public bool m_bCaseSensitive;
	}
	
	public class CSearchRegExp
	{
        private Guid m_nId;
        public string m_sRegExp;
        public int m_nSubMutchIndex;
        public bool m_bCaseSensitive;
	}
	
	public class CSearchExcept
	{
        private Guid m_nId;
        public string m_sRegExp;
        public bool m_bCaseSensitive;
        /// <summary>
        /// Whether text matching this pattern is excluded.
        /// </summary>
        public bool m_bExcept;
	}
}
