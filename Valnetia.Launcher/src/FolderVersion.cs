/*
 * Holds a folder path paired with the version parsed from its name.
 */
using System;

namespace Valnetia.Launcher
{
    public class FolderVersion
    {
        public string Path
        {
            get;
            set;
        }
        public Version Version
        {
            get;
            set;
        }
    }
}
