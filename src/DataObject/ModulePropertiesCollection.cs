/*
 * Keeps an ordered list of child ModuleProperties and acts as their module monitor, so a child's
 * change is forwarded up and moves the collection's own changed time forward. Its snapshot and
 * text form cover its own stateful properties followed by each child's, wrapped in "<subitems>",
 * so HasChanges reacts to edits inside any child. Validity, AllowToRun and CheckValidity combine
 * the children's answers.
 */
using System;
using System.Text;

using SystemFrameworks.Interfaces;
using System.Collections;
using System.Globalization;
using System.Threading;

namespace SystemFrameworks.DataObject
{
    public abstract class ModulePropertiesCollection : ModuleProperties, IModuleMonitor
    {
        public abstract void AddItem(object key);

        private ArrayList objectList = null;
        /// <summary>
        /// Holds one saved snapshot array per child, in child order. ResetPropertyListSaved builds
        /// it, and base.ToStringSaved calls that on first use, so it exists before ToStringSaved
        /// loops over it.
        /// </summary>
        private ArrayList objectPropertyListSaved = null;

        protected ModulePropertiesCollection() : base()
        {
            objectList = new ArrayList();
            // This sets the initial capacity only; the list still grows past 200.
            objectList.Capacity = 200;        
        }


        public int GetCount()
        {
            if (objectList == null) objectList = new ArrayList();
            return objectList.Count;
        }

        public int GetObjectPointsCount()
        {
            if (objectList == null) objectList = new ArrayList();
            int count = 0;
            for (int i = 0; i < objectList.Count; i++)
                if (objectList[i] is ObjectProperties) count++;
            return count;
        }

        public int GetObjectPlanesCount()
        {
            if (objectList == null) objectList = new ArrayList();
            int count = 0;
            for (int i = 0; i < objectList.Count; i++)
                if (objectList[i] is ObjectPlaneProperties) count++;
            return count;
        }

        /// <summary>
        /// The child gets this collection as its module monitor, and either this collection or the
        /// inherited properties monitor. The collection's changed time only moves forward. When it
        /// does, SetChangedDateTime runs CheckValidity, which throws unless the collection and,
        /// through the override, every child already have a saved time.
        /// </summary>
        protected int AddItem(ModuleProperties o, DateTime lastChanged)
        {
            int result = objectList.Add(o);
            o.SetModuleMonitor(this);

            if (this is IModulePropertiesMonitor)
                o.SetModulePropertiesMonitor((IModulePropertiesMonitor)this);
            else
                o.SetModulePropertiesMonitor(GetModulePropertiesMonitor());

            if (lastChanged > GetChangedDateTime()) SetChangedDateTime(lastChanged);

            return result;
        }

        public int IndexOf(ModuleProperties mp)
        {
            return objectList.IndexOf(mp);
        }

        public void SetItem(ModuleProperties o, int index)
        {
            if (index > objectList.Count || index < 0) throw new IndexOutOfRangeException("Can not set the item at the position " + index + " because index is out of bounds");
            objectList[index] = o;
            o.SetModuleMonitor(this);

            if (this is IModulePropertiesMonitor)
                o.SetModulePropertiesMonitor((IModulePropertiesMonitor)this);
            else
                o.SetModulePropertiesMonitor(GetModulePropertiesMonitor());
            
            SetChangedDateTime(DateTime.Now);
        }

        public virtual void RemoveItem(int index)
        {
            objectList.RemoveAt(index);
            SetChangedDateTime(DateTime.Now);
        }

        public int Count
        {
            get { return objectList.Count; }
        }

        /// <summary>
        /// Walks backwards so that removals do not shift the indices still to be visited.
        /// </summary>
        public virtual void RemoveAllObjectPointItems()
        {
            for (int i = objectList.Count - 1; i >= 0; i--)
            {
                if (objectList[i] is ObjectProperties)
                    objectList.RemoveAt(i);
            }
            SetChangedDateTime(DateTime.Now);
            NotifyPropertiesChangedProgramatically();
        }

        /// <summary>
        /// Each RemoveItem stamps and notifies; the final stamp and the programmatic notice run
        /// once more, even on an already empty list.
        /// </summary>
        public virtual void RemoveItems()
        {
            while (GetCount() > 0)
            {
                RemoveItem(0);
            }
            SetChangedDateTime(DateTime.Now);
        	NotifyPropertiesChangedProgramatically();
        }

        public virtual ModuleProperties GetItem(int index)
        {
            if (objectList == null) objectList = new ArrayList();
            if (index > objectList.Count)
                throw new ArgumentOutOfRangeException("index", index, "Index out of bounds, object list contains " + objectList.Count + " items");
            return (ModuleProperties)objectList[index];
        }

        
        /// <summary>
        /// True if any child is an ObjectClimatologyProperties with IsTwsFile and Visible both set.
        /// </summary>
        public bool HasVisibleTws()
        {
            foreach (object k in objectList)
            {
                ObjectClimatologyProperties ocp = k as ObjectClimatologyProperties;
                if (ocp != null)
                {
                    if (ocp.IsTwsFile)
                    {
                        if (ocp.Visible) return true;
                    }
                }
            }
            return false;
        }

        public void RefreshAllObjects()
        {
            foreach (object k in objectList)
            {
                ObjectProperties objectProperties = k as ObjectProperties;
                if (objectProperties != null)
                    objectProperties.Refresh();
            }
        }

        /// <summary>
        /// Snapshots the collection's own properties, then has each child take its own snapshot and
        /// collects that child's property list; a child that is a collection also refreshes its own
        /// children.
        /// </summary>
        public override void ResetPropertyListSaved()
        {
            base.ResetPropertyListSaved(this);
            objectPropertyListSaved = new ArrayList();
            for (int i = 0; i < GetCount(); i++)
            {
                GetItem(i).ResetPropertyListSaved();
                objectPropertyListSaved.Add(GetItem(i).GetOriginalModulePropertyList());
            }
        }

        public override int GetHashCodeCurrent()
        {
            return ToString().GetHashCode();
        }

        public override int GetHashCodeSaved()
        {
            return ToStringSaved().GetHashCode();
        }

        /// <summary>
        /// Built with the same layout as ToString, so an unchanged collection gives identical text
        /// and hash.
        /// </summary>
        public override string ToStringSaved()
        {
            // The text is built under en-US; the thread's own culture is restored afterwards.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            StringBuilder sb = new StringBuilder(5000);
            sb.Append(base.ToStringSaved());
            sb.Append("<subitems>");
            foreach (ModulePropertyItem[] list in objectPropertyListSaved)
            {
                sb.Append(ToString(list));
            }

            sb.Append("</subitems>");
            Thread.CurrentThread.CurrentCulture = culture;
            return sb.ToString();
        }

        /// <summary>
        /// Gives the live text of the collection followed by each child's ToString, built under
        /// en-US like ToStringSaved.
        /// </summary>
        public override String ToString()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            StringBuilder sb = new StringBuilder(500);
            sb.Append(base.ToString());
            sb.Append("<subitems>");
            for (int i = 0; i < GetCount(); i++)
            {
                sb.Append(GetItem(i).ToString());
            }
            sb.Append("</subitems>");
            Thread.CurrentThread.CurrentCulture = culture;

            return sb.ToString();
        }

        public override bool IsValid()
        {
            return IsValid(false);
        }

        public bool IsAtLeastOneItemValid()
        {
            return IsValid(true);
        }

        /// <summary>
        /// In strict mode the first invalid child returns false; in the other mode invalid children
        /// are skipped. Either way at least one valid child is needed, so an empty collection is
        /// never valid. Example: valid, invalid, valid gives false in strict mode and true for
        /// IsAtLeastOneItemValid.
        /// </summary>
        private bool IsValid(bool requireJustOneValid)
        {
            bool foundAtLeastOneValid = false;
            for (int i = 0; i < GetCount(); i++)
            {
                if (!GetItem(i).IsValid())
                {
                    if (!requireJustOneValid) return false;
                }
                else
                    foundAtLeastOneValid = true;
            }
            return foundAtLeastOneValid;
        }


        public override void CheckValidity(bool isSaving)
        {
            base.CheckValidity(isSaving);
            // Children are checked only when not saving; the loop condition stops at once when
            // isSaving is true.
            for (int i = 0; (!isSaving && i < GetCount()); i++)
            {
                GetItem(i).CheckValidity(isSaving);
            }
        }

        public override bool AllowToRun()
        {
            bool allowToRun = true;
            // Every child is asked, with no early stop; one refusal makes the result false, and an
            // empty collection may run.
            for (int i = 0; i < GetCount(); i++)
            {
                if (!GetItem(i).AllowToRun()) allowToRun = false;
            }
            return allowToRun;
        }

        /// <summary>
        /// Forwards the original child upward, then raises the collection's own changed time with
        /// notification off, since the monitor has already been told.
        /// </summary>
        public void ModulePropertiesChanged(ModuleProperties mp)
        {
            if (GetModuleMonitor() != null) GetModuleMonitor().ModulePropertiesChanged(mp);
            if (mp.GetChangedDateTime() > GetChangedDateTime()) SetChangedDateTime(mp.GetChangedDateTime(), false);
        }

        /// <summary>
        /// When the collection is itself a properties monitor, its children keep it as their
        /// monitor from AddItem and SetItem, so nothing is passed down.
        /// </summary>
        public override void  SetModulePropertiesMonitor(IModulePropertiesMonitor modulePropertiesMonitor)
        {
            base.SetModulePropertiesMonitor(modulePropertiesMonitor);
            if (!(this is IModulePropertiesMonitor))
            {
                // Then I need to pass on the modulePropertiesMonitor otherwise event won't reach me
                for (int i = 0; i < GetCount(); i++)
                {
                    GetItem(i).SetModulePropertiesMonitor(modulePropertiesMonitor);
                }
            }
        }
    }
}
