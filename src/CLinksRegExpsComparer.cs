using System.Collections;

namespace WTS
{
    internal class CLinksRegExpsComparer : IComparer
    {
        public CLinksRegExpsComparer() { }

        public int Compare(object pObject1, object pObject2)
        {
            // CFillURLs sorts the values of m_arLinksRegExps, each an object[] that holds the pattern.
            if (pObject1 is object[] && pObject2 is object[])
                return Compare(((object[])pObject1)[0], ((object[])pObject2)[0]);
            if (pObject1 is CLinkRegExp && pObject2 is CLinkRegExp)
                return ((CLinkRegExp)pObject1).m_nType - ((CLinkRegExp)pObject2).m_nType;
            return 0;
        }
    }
}
