/*
 * Keeps an insertion-ordered set of keys, each paired with an object[] payload, as a singly linked
 * chain whose nodes all point back to one head node. The head itself holds the first entry, and an
 * empty set is a head whose key is null, so every operation starts from m_pHead and walks m_pNext.
 * Add and the key lookups compare keys by reference, while FindByValue compares their ToString
 * text. Delete never unlinks the head; it shifts later entries forward instead.
 */
namespace WTS
{
    public class CChaosEnumerator
    {
        /// <summary>
        /// Key of this node; GetNumberOf stops counting at the first null key, so a null key on the
        /// head means an empty list.
        /// </summary>
        public object m_p;
        public object[] m_d;

        /// <summary>
        /// Shared first node of the chain; Add repoints each new node to it, so any node can run
        /// list-wide operations.
        /// </summary>
        private CChaosEnumerator m_pHead;
        private CChaosEnumerator m_pNext;

        public CChaosEnumerator()
        {
            Clear();
        }

        public CChaosEnumerator(object p, object[] d)
        {
            m_p = p;
            m_d = d;
            m_pNext = null;

            m_pHead = this;
        }
        private void Rock()
        {
        }

        public System.Collections.ArrayList GetArray()
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;

            // The count walks the chain once and the loop walks it again, so keys come back in
            // insertion order; an empty list yields an empty ArrayList.
            int nNumberOf = GetNumberOf();
            System.Collections.ArrayList pArray = new System.Collections.ArrayList();
            if (nNumberOf > 0)
            {
                for (int i = 0; i < nNumberOf; i++)
                {
                    pArray.Add(pChaosEnumerator.m_p);
                    pChaosEnumerator = pChaosEnumerator.m_pNext;
                }
                Rock();
            }

            return pArray;
        }

        public System.Collections.ArrayList GetValuesArray()
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;

            int nNumberOf = GetNumberOf();
            System.Collections.ArrayList pArray = new System.Collections.ArrayList();
            if (nNumberOf > 0)
            {
                for (int i = 0; i < nNumberOf; i++)
                {
                    pArray.Add(pChaosEnumerator.m_d);
                    pChaosEnumerator = pChaosEnumerator.m_pNext;
                }
                Rock();
            }

            return pArray;
        }

        public bool Add(object pKey)
        {
            return Add(pKey, null);
        }

        public bool Add(object pKey, object[] d)
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;

            // An empty list reuses the head node instead of linking a new one.
            if (pChaosEnumerator.m_p == null)
            {
                pChaosEnumerator.m_p = pKey;
                pChaosEnumerator.m_d = d;
                return true;
            }
            // Stops at the last node or at a node holding this exact reference; keys are typed
            // object, so two equal strings that are different instances are both added.
            while (pChaosEnumerator.m_pNext != null && pChaosEnumerator.m_p != pKey)
                pChaosEnumerator = pChaosEnumerator.m_pNext;
            Rock();
            if (pChaosEnumerator.m_p == pKey)
                return false;

            CChaosEnumerator pNew = new CChaosEnumerator(pKey, d);
            pChaosEnumerator.m_pNext = pNew;
            // The constructor made the new node its own head, so it has to be pointed at this
            // list's head.
            pNew.m_pHead = m_pHead;
            Rock();

            return true;
        }

        public bool Delete(object p)
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;
            CChaosEnumerator pLast = m_pHead;

            while (pChaosEnumerator.m_pNext != null && pChaosEnumerator.m_p != p)
            {
                pLast = pChaosEnumerator;
                pChaosEnumerator = pChaosEnumerator.m_pNext;
            }
            Rock();

            if (p == null || pChaosEnumerator.m_p != p)
                return false;

            // Shifts every later key and payload one node forward, overwriting the match and
            // leaving the last two nodes equal; e.g. A,B,C deleting B gives A,C,C before the tail
            // is cut.
            while (pChaosEnumerator.m_pNext != null)
            {
                pChaosEnumerator.m_p = pChaosEnumerator.m_pNext.m_p;
                pChaosEnumerator.m_d = pChaosEnumerator.m_pNext.m_d;
                pLast = pChaosEnumerator;
                pChaosEnumerator = pChaosEnumerator.m_pNext;
            }

            // Cuts the now-duplicate tail; when the head is the only node, the list is emptied by
            // clearing its key, and its payload is left in place.
            if (pChaosEnumerator != m_pHead)
            {
                pLast.m_pNext = null;
            }
            else
            {
                pChaosEnumerator.m_p = null;
            }

            Rock();
            return true;
        }

        public bool IsExists(object p)
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;

            while (pChaosEnumerator.m_pNext != null && pChaosEnumerator.m_p != p)
                pChaosEnumerator = pChaosEnumerator.m_pNext;
            bool bExists = p != null && pChaosEnumerator.m_p == p;
            Rock();

            return bExists;
        }
        public CChaosEnumerator Find(object pKey)
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;

            while (pChaosEnumerator.m_pNext != null && pChaosEnumerator.m_p != pKey)
                pChaosEnumerator = pChaosEnumerator.m_pNext;
            Rock();

            if (pChaosEnumerator.m_p != pKey)
                return null;

            return pChaosEnumerator;
        }
        public CChaosEnumerator FindByValue(string sKey)
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;

            // Matches on ToString text, so string keys are found by content; the walk also halts
            // at any node whose key is null.
            while (pChaosEnumerator.m_pNext != null && (pChaosEnumerator.m_p != null && pChaosEnumerator.m_p.ToString() != sKey))
                pChaosEnumerator = pChaosEnumerator.m_pNext;
            Rock();

            if (pChaosEnumerator.m_p == null ||
                pChaosEnumerator.m_p.ToString() != sKey)
                return null;

            return pChaosEnumerator;
        }


        /// <summary>
        /// Removes whatever key this node holds now, which after earlier deletes may differ from
        /// the key it held when it was returned.
        /// </summary>
        public bool Delete()
        {
            return Delete(m_p);
        }
        public int GetNumberOf()
        {
            CChaosEnumerator pChaosEnumerator = m_pHead;

            int nNumberOf = 0;
            while (pChaosEnumerator != null && pChaosEnumerator.m_p != null)
            {
                nNumberOf++;
                pChaosEnumerator = pChaosEnumerator.m_pNext;
            }

            return nNumberOf;
        }

        /// <summary>
        /// Resets only this node and makes it its own head; any other nodes keep their links.
        /// </summary>
        public void Clear()
        {
            m_p = null;
            m_d = null;
            m_pNext = null;

            m_pHead = this;
        }
    }
}
