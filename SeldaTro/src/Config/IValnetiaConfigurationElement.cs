/*
 * Describes one node of a configuration tree: a name, a single value, key-value pairs and nested
 * child nodes.
 */
using System.Collections.Generic;

namespace SeldaTro.Config
{
    public interface IValnetiaConfigurationElement
    {
        string Name { get; }

        /// <summary>
        /// Exposed as a sequence rather than a dictionary, so nothing here stops duplicate keys.
        /// </summary>
        IEnumerable<KeyValuePair<string, string>> Values { get; }

        IEnumerable<IValnetiaConfigurationElement> Children { get; }

        string Value { get; }
    }
}
