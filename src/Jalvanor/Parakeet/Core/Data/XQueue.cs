/*
 * Wraps a list of QuestionCollection instances with append and index-based remove operations.
 */
using System;
using System.Collections.Generic;

namespace Jalvanor.Parakeet.Core.Data
{
    [System.Serializable]
    public class XQueue<T> where T : QuestionCollection
    {
        protected List<T> _queue = null;

        public XQueue()
        {
            _queue = new List<T>();
        }

        public XQueue(List<T> initialValues)
        {
            // Uses the given list itself, so changes made through this queue show up in the
            // caller's list too.
            _queue = initialValues;
        }

        public void AddElement(T element)
        {
            SetRestriction(element);
            _queue.Add(element);
        }

        public T RemoveElementAt(int index)
        {
            // An out-of-range index throws from the list indexer before anything is removed.
            T element = _queue[index];
            _queue.RemoveAt(index);

            SetRestriction(element, true);

            return element;
        }

        private void SetRestriction(T element, bool unset = false)
        {
            
        }
    }
}
