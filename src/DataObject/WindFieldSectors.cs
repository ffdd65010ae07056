/*
 * Splits the sectors of a wind field run across parallel cores and answers which core holds a
 * given sector. ProtectSectorListToRun stores the parsed sector list, Setup must run next to fill
 * the per-core table, and GetSectors, GetStartSector, GetLastSector and GetCoreId read that table.
 * Setup uses only the count of stored sectors and numbers them 1 to N in order.
 */
using EvbeRen.Complete.Common;
using System;

namespace SystemFrameworks.DataObject
{
    public class WindFieldSectors:ModuleProperties
    {

        #region Constructors

        public WindFieldSectors()
        {
        }

        #endregion

        #region Public Methods

        public void ProtectSectorListToRun(string sectors)
        {
            // Replaces the earlier list; the per-core table stays as it was until Setup runs
            // again.
            _sectorsBeingRun = WsConvert.ToIntArray(sectors);
        }

        public int[] GetSectorsBeingRun()
        {
            return _sectorsBeingRun;
        }

        public bool HasSectors()
        {
            if (_sectorsBeingRun == null)
                return false;
            if(_sectorsBeingRun.Length == 0)
                return false;
            return true;
        }

        public void Setup(int parallelSectors)
        {
            _sectorsEachCore = new int[parallelSectors][];

            // parallelSectors must be positive, since 0 divides by zero. Example: 10 sectors on 3
            // cores gives 3 each with a remainder of 1, so core 0 gets 1 through 4, core 1 gets 5
            // through 7 and core 2 gets 8 through 10.
            var sectorsPerCore = _sectorsBeingRun.Length / parallelSectors;
            var remainder = _sectorsBeingRun.Length % parallelSectors;
            // extra is 1 while a core still takes one extra sector, and drops to 0 once the
            // remainder is used up.
            var extra = 1;
            var pSec = 1;

            for (var s = 0; s < parallelSectors; s++)
            {
                if (remainder > 0)
                    remainder--;
                else
                    extra = 0;

                var secList = new int[sectorsPerCore + extra];

                for (var p = 0; p < sectorsPerCore + extra; p++)
                {
                    secList[p] = pSec;
                    pSec++;
                }

                AddSector(s, secList);
            }
        }

        public void AddSector(int core, int[] sectorsToRun)
        {
            _sectorsEachCore[core] = sectorsToRun;
        }
 
        public int[] GetSectors(int core)
        {
            return _sectorsEachCore[core];
        }

        public int GetStartSector(int core)
        {
            // When cores outnumber sectors, Setup leaves the later cores with empty lists, and
            // reading element 0 of one throws IndexOutOfRangeException.
            return _sectorsEachCore[core][0];
        }

        /// <summary>
        /// Returns the last sector of the core list containing currentSector, e.g. 6 gives 7 in the
        /// 10-on-3 split.
        /// </summary>
        public int GetLastSector(int currentSector)
        {
            foreach(var secListPerCore in _sectorsEachCore)
            {
                foreach(var sec in secListPerCore)
                {
                    if(currentSector == sec)
                        return secListPerCore[secListPerCore.Length - 1];
                }
            }
            throw new ApplicationException("Sector not found");
        }
        
        public int GetCoreId(int currentSector)
        {
            for(var secListPerCore = 0; secListPerCore < _sectorsEachCore.Length; secListPerCore++)
            {
                foreach(var sec in _sectorsEachCore[secListPerCore])
                {
                    if(currentSector == sec)
                        return secListPerCore;
                }
            }
            throw new ApplicationException("Sector not found");
        }

        #endregion

        #region Private data

        /// <summary>
        /// Starts empty, so HasSectors is false before any list is stored.
        /// </summary>
        private int[] _sectorsBeingRun = new int[0];
        private int[][] _sectorsEachCore = new int[0][];

        #endregion
    }
}
