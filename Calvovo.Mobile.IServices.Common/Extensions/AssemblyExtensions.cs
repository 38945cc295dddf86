/*
 * Reads an embedded resource of an assembly as text.
 */
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Calvovo.Mobile.IServices.Common.Extensions
{
    /// <summary>
    /// Extensions on Assemblies
    /// </summary>
    public static class AssemblyExtensions
    {
        public static async Task<string> GetEmbeddedResourceFileText(this Assembly assembly, string filePath)
        {
            string fileText = null;
            // GetManifestResourceStream returns null when filePath names no resource, and
            // StreamReader then throws ArgumentNullException, so the full manifest name must match
            // exactly.
            using (Stream fileStream = assembly.GetManifestResourceStream(filePath))
            using (StreamReader reader = new StreamReader(fileStream))
            {
                fileText = await reader.ReadToEndAsync();
            }

            return fileText;
        }
    }
}
