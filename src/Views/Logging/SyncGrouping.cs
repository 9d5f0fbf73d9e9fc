/*
 * Wraps an existing grouping by copying its key and elements once, at construction, so later
 * enumeration walks a stored list instead of the source sequence. GetEnumerator and the Elements
 * property share that one list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

namespace LanmeLia.Views.Logging
{
    public class SyncGrouping<TKey, TElement> : IGrouping<TKey, TElement>, IEnumerable<TElement>, IEnumerable
    {
        public TKey Key { get; private set; }

        private readonly List<TElement> elements;

        public List<TElement> Elements { get { return this.elements; } }

        public SyncGrouping(IGrouping<TKey, TElement> grouping)
        {
            if (grouping == null)
            {
                throw new ArgumentNullException("grouping");
            }

            Key = grouping.Key;
            // ToList runs the source once, and items added to or removed from Elements afterwards
            // show up in enumeration.
            elements = grouping.ToList();
        }
        public IEnumerator<TElement> GetEnumerator()
        {
            return elements.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
