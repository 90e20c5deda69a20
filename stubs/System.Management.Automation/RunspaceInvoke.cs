// Stand-in for PowerShell's RunspaceInvoke: runs the one command Win10UpdatePatch sends,
// Export-StartLayout -path <file>, on this machine, which has no start menu tiles.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace System.Management.Automation
{
    public class RunspaceInvoke
    {
        private static readonly XNamespace layoutModification = "http://schemas.microsoft.com/Start/2014/LayoutModification";

        public Collection<PSObject> Invoke(string script)
        {
            // Only a three-word Export-StartLayout -path command works here and always writes an
            // empty layout; any other script throws, unlike PowerShell, which runs whatever script
            // it is given.
            string[] words = script.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 3 || !words[0].Equals("Export-StartLayout", StringComparison.OrdinalIgnoreCase) ||
                !words[1].Equals("-path", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("The term '" + words[0] + "' is not recognized as the name of a cmdlet, function, script file, or operable program.");
            }
            new XDocument(new XElement(layoutModification + "LayoutModificationTemplate",
                new XAttribute("Version", 1),
                new XElement(layoutModification + "DefaultLayoutOverride"))).Save(words[2]);
            return new Collection<PSObject>();
        }
    }

    public class PSObject
    {
        public Dictionary<string, PSMemberInfo> Members { get; } = new Dictionary<string, PSMemberInfo>();
    }

    public class PSMemberInfo
    {
        public object Value { get; set; }
    }
}
