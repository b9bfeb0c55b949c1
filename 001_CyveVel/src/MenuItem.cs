using System;

namespace CyveVel
{
    /// <summary>
    /// One row of the side menu: the page it opens is built from TargetType with an indicate of 0.
    /// </summary>
    public class MenuItem
    {
        public string Title { get; set; }

        public string IconSource { get; set; }

        public Type TargetType { get; set; }
    }
}
