/*
 * Holds one software version entry with title, description, version string and file URL; Forced is
 * an int, not a bool.
 */
namespace SeldaTro.Model.Remote.Settings
{
    public class SysSoftwareVersionRespRO
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public string FileUrl { get; set; }

        public int Forced { get; set; }
    }
}
