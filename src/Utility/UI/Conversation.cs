using System.Collections.Generic;

namespace Utility.UI
{
    /// <summary>
    /// A story conversation: its name (also its file name under StreamingAssets/Stories) and its
    /// lines in the order they are shown.
    /// </summary>
    [System.Serializable]
    public class Conversation
    {
        public string Name;
        public List<string> Lines = new List<string>();
    }
}
