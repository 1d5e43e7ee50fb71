/*
 * Holds the parts of a licence entry name and whether the name was an entry at all. Every field
 * starts empty or false, and the setters take any value unchecked.
 */
namespace SOLNOTEC.License
{
    // a licence entry read back from its name "KEY~SKU~ID~VERSION"
    public class SkuKey
    {
        string _sku = string.Empty;
        string _key = string.Empty;
        string _id = string.Empty;
        string _version = string.Empty;
        /// <summary>
        /// The tests expect false for a plain name such as "readme", which then sits whole in sku.
        /// </summary>
        bool _isEntry;

        public string sku
        {
            get { return _sku; }
            set { _sku = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string version
        {
            get { return _version; }
            set { _version = value; }
        }

        public bool isEntry
        {
            get { return _isEntry; }
            set { _isEntry = value; }
        }
    }
}
