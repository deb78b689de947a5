// Stand-in for Microsoft.KtmIntegration.TransactedFile (Windows KTM, not served here): opens the file
// for real; without KTM the file system write is not part of the ambient transaction.
using System.IO;

namespace Microsoft.KtmIntegration
{
    public static class TransactedFile
    {
        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return new FileStream(path, mode, access, share);
        }
    }
}
