/*
 * Holds one public flag, set true on construction, which Enabled returns unchanged.
 */
namespace RPGMaker.Codebase.Addon
{
    public class HierarchyFindBookmark
    {
        public bool _enabled;

        public HierarchyFindBookmark()
        {
            _enabled = true;
        }

        public bool Enabled()
        {
            return _enabled;
        }
    }
}
