/*
 * Keeps an ordered, serializable list of Rail objects and passes indexing, adding, removing,
 * clearing and counting straight to that list, so its ordering and out-of-range exceptions apply.
 * The constructor starts the list empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelvoNo.Rails
{
    [System.Serializable]
    public class Rails
    {
        [SerializeField] private List<Rail> rails;


        #region Constructors

        public Rails()
        {
            rails = new List<Rail>();
        }

        #endregion Constructors

        #region Properties

        public Rail this[int _i] => rails[_i];

        #endregion Properties

        #region Methods

        public void Add(Rail _rail)
        {
            rails.Add(_rail);
        }

        public void Remove(Rail _rail)
        {
            rails.Remove(_rail);
        }

        public void RemoveAt(int _i)
        {
            rails.RemoveAt(_i);
        }

        public void Clear()
        {
            rails.Clear();
        }

        public int Count()
        {
            return rails.Count;
        }

        #endregion Methods
    }
}
