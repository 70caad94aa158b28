/*
 * Holds one resource entry of the hot-update manifests, namely a relative path, its md5 text and a
 * compressed flag. HotFixBase fills only path and md5, from both the local and the server
 * manifest.
 */
namespace PlatformCommon.Beans
{
    public class Asset
    {
        private string _md5;
        public string md5
        {
            get { return _md5; }
            set { _md5 = value; }
        }
        private string _path;
        public string path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        private bool _compressed;

        public bool compressed
        {
            get { return _compressed; }
            set { _compressed = value; }
        }

    }
}
