using System.IO;

namespace QlmControls.v10
{
    public partial class QlmCheckForUpdatesFrm
    {
        /// <summary>
        /// The name without the characters that a file name cannot hold: "a/b:c.exe" gives "abc.exe".
        /// </summary>
        private static string GetValidFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c.ToString(), string.Empty);
            return name.Trim();
        }
    }
}
