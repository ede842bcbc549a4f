// Stand-in of the document-library server's object model (the host program, which is not
// rebuilt). It holds only what ScanConfig calls, and keeps one site collection in memory for the
// life of the process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Microsoft.SharePoint
{
    public enum SPListTemplateType { GenericList }

    public enum SPFieldType { Text }

    public class SPContext
    {
        private static SPSite site;

        public static SPContext Current
        {
            get { return HttpContext.Current == null ? null : new SPContext(); }
        }

        public SPSite Site
        {
            get { return site ?? (site = new SPSite(WebUrl())); }
        }

        public SPWeb Web
        {
            get { return new SPWeb(WebUrl()); }
        }

        // The web's address is the request's address up to "/_layouts/".
        private static string WebUrl()
        {
            string url = HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Path);
            int i = url.IndexOf("/_layouts/", StringComparison.OrdinalIgnoreCase);
            return i < 0 ? url : url.Substring(0, i);
        }
    }

    public class SPSite
    {
        private static readonly Dictionary<Guid, SPSite> sites = new Dictionary<Guid, SPSite>();

        internal SPSite(string url)
        {
            ID = Guid.NewGuid();
            RootWeb = new SPWeb(url);
            sites[ID] = this;
        }

        // Opens the site collection with this ID again: new objects over the same lists.
        public SPSite(Guid id)
        {
            ID = id;
            RootWeb = new SPWeb(sites[id].RootWeb.Url, sites[id].RootWeb.Lists);
        }

        public Guid ID { get; private set; }

        public SPWeb RootWeb { get; private set; }

        public bool AllowUnsafeUpdates { get; set; }
    }

    public class SPWeb
    {
        internal SPWeb(string url, SPListCollection lists = null)
        {
            Url = url;
            Lists = lists ?? new SPListCollection();
        }

        public string Url { get; private set; }

        public SPListCollection Lists { get; private set; }

        public bool AllowUnsafeUpdates { get; set; }
    }

    public class SPListCollection
    {
        private readonly List<SPList> lists = new List<SPList>();

        public SPList this[string title]
        {
            get { return Find(l => l.Title == title, title); }
        }

        public SPList this[Guid id]
        {
            get { return Find(l => l.ID == id, id.ToString()); }
        }

        /// <summary>
        /// Unlike SharePoint, which builds the list from the given template and throws when a list
        /// with that title already exists, this stub ignores the description and template and adds
        /// a second list of the same title without complaint.
        /// </summary>
        public Guid Add(string title, string description, SPListTemplateType templateType)
        {
            SPList list = new SPList(title);
            lists.Add(list);
            return list.ID;
        }

        private SPList Find(Predicate<SPList> match, string key)
        {
            SPList list = lists.Find(match);
            if (list == null)
                throw new ArgumentException("List '" + key + "' does not exist at this site.");
            return list;
        }
    }

    // The in-memory objects of a list are its store, so its Update has nothing more to write.
    public class SPList
    {
        internal readonly Guid ID = Guid.NewGuid();
        internal readonly string Title;
        internal readonly List<Hashtable> Rows = new List<Hashtable>();

        internal SPList(string title)
        {
            Title = title;
            Fields = new SPFieldCollection();
            Fields.Add("Title", SPFieldType.Text, true);
            DefaultView = new SPView(this);
        }

        public SPFieldCollection Fields { get; private set; }

        public SPView DefaultView { get; private set; }

        public bool OnQuickLaunch { get; set; }

        public SPListItemCollection Items
        {
            get { return new SPListItemCollection(this); }
        }

        public void Update()
        {
        }
    }

    public class SPFieldCollection
    {
        internal readonly List<string> Names = new List<string>();

        /// <summary>
        /// The field type and the required flag are ignored in this stub, and it returns the
        /// display name it was given, whereas SharePoint creates a field of that type and returns
        /// its internal name.
        /// </summary>
        public string Add(string strDisplayName, SPFieldType type, bool bRequired)
        {
            Names.Add(strDisplayName);
            return strDisplayName;
        }
    }

    public class SPView
    {
        internal SPView(SPList list)
        {
            ViewFields = new SPViewFieldCollection(list);
        }

        public SPViewFieldCollection ViewFields { get; private set; }

        /// <summary>
        /// The body is empty in this stub, while SharePoint's SPView.Update saves the view's
        /// changed fields.
        /// </summary>
        public void Update()
        {
        }
    }

    public class SPViewFieldCollection
    {
        private readonly SPList list;
        private readonly List<string> names = new List<string>();

        internal SPViewFieldCollection(SPList list)
        {
            this.list = list;
        }

        public void Add(string strField)
        {
            if (!list.Fields.Names.Contains(strField))
                throw new ArgumentException("Field '" + strField + "' does not exist in the list.");
            names.Add(strField);
        }
    }

    // Enumerates the items saved when it was read, so items may be updated while it is walked.
    public class SPListItemCollection : IEnumerable
    {
        private readonly SPList list;

        internal SPListItemCollection(SPList list)
        {
            this.list = list;
        }

        public SPListItem Add()
        {
            return new SPListItem(list, null);
        }

        public IEnumerator GetEnumerator()
        {
            List<SPListItem> items = new List<SPListItem>();
            foreach (Hashtable row in list.Rows)
                items.Add(new SPListItem(list, row));
            return items.GetEnumerator();
        }
    }

    // An item edits a copy of its saved row; Update writes the copy back, and a new item joins
    // the list at its first Update.
    public class SPListItem
    {
        private readonly SPList list;
        private Hashtable row;
        private readonly Hashtable values;

        internal SPListItem(SPList list, Hashtable row)
        {
            this.list = list;
            this.row = row;
            values = row == null ? new Hashtable() : new Hashtable(row);
        }

        public string Title
        {
            get { return (string)this["Title"]; }
        }

        public object this[string fieldName]
        {
            get { return values[Field(fieldName)]; }
            set { values[Field(fieldName)] = value; }
        }

        public void Update()
        {
            if (row == null)
                list.Rows.Add(row = new Hashtable());
            foreach (DictionaryEntry value in values)
                row[value.Key] = value.Value;
        }

        private string Field(string fieldName)
        {
            if (!list.Fields.Names.Contains(fieldName))
                throw new ArgumentException("Field '" + fieldName + "' does not exist in the list.");
            return fieldName;
        }
    }

    public static class SPSecurity
    {
        public delegate void CodeToRunElevated();

        // The stand-in has no accounts, so the code runs as it is.
        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            secureCode();
        }
    }
}

namespace Microsoft.SharePoint.WebControls
{
    public enum SPControlMode { Display, Edit, New }
}
