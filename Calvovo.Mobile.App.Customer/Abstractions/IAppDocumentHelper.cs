using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Models;

namespace Calvovo.Mobile.App.Customer.Abstractions
{
    /// <summary>
    /// The phone's document files: photos and uploads are saved, merged and removed here; the
    /// platform registers the implementation.
    /// </summary>
    public interface IAppDocumentHelper
    {
        void CreateFolder(string folderPath);

        void DeleteDocuments(List<string> documentPathsToDelete);

        DocumentResult DumpFile(byte[] file, string path);

        DocumentResult FinalizeDocument(List<string> filePaths);

        byte[] GetDocument(string filePath);

        string GetDocumentsFolder();

        List<string> GetExistingDocuments(string path);

        string GetFileExtension(string path);

        Task<DocumentResult> SaveDocumentWithoutProcessing(string fileName, string fileExtension, Stream stream, string path);
    }
}
