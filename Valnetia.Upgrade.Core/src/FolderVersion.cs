/*
 * Holds a folder path together with a parsed version.
 */
using System;

namespace Valnetia.Upgrade.Core
{
    public class FolderVersion
    {
        public string Path { get; set; }

        public Version Version { get; set; }

        public FolderVersion() { }
    }
}
