// Replacement of the used surface of a paid spreadsheet library: the VBA project (VbaProject, VbaModule and their
// types). VbaReader reads the modules from the file's vbaProject.bin through OpenMcdf.
using System.Collections;

namespace Aspose.Cells.Vba
{
    public class VbaProject
    {
        internal VbaProject()
        {
            Modules = new VbaModuleCollection();
        }

        public VbaModuleCollection Modules { get; }
    }

    public class VbaModuleCollection : IEnumerable<VbaModule>
    {
        private readonly List<VbaModule> _modules = new();

        internal VbaModuleCollection()
        {
        }

        public int Count => _modules.Count;

        public VbaModule this[int index] => _modules[index];

        internal void Add(VbaModule module) => _modules.Add(module);

        public IEnumerator<VbaModule> GetEnumerator() => _modules.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class VbaModule
    {
        internal VbaModule(string name, VbaModuleType type, string codes)
        {
            Name = name;
            Type = type;
            Codes = codes;
        }

        public string Name { get; }

        public VbaModuleType Type { get; }

        /// <summary>
        /// The module's source as the VBA editor shows it (the hidden "Attribute VB_..." lines left out), lines
        /// ending in "\r\n".
        /// </summary>
        public string Codes { get; }
    }

    public enum VbaModuleType
    {
        /// <summary>A standard module.</summary>
        Procedural,
        /// <summary>The module of the workbook or of a sheet.</summary>
        Document,
        /// <summary>A class module.</summary>
        Class,
        /// <summary>A user form's module.</summary>
        Designer
    }
}
