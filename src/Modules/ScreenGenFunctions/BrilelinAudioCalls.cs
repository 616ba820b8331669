/*
 * Moves audio between the local file system and an Azure blob container. Both methods read the
 * connection string from the VALRONIA_AUDIO_STORAGE environment variable. They name the container
 * from BrilelinGlobals.g_AzureAudioContainer plus BrilelinGlobals.dbNum, so that shared state
 * decides which container is used. The download returns the blob's bytes, or null when the blob is
 * absent or a storage call fails. The upload reads a local file by its path and reports success as
 * a bool.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using XamStorage;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace ValroNia.Modules.ScreenGenFunctions
{
    public static class BrilelinAudioCalls
    {
        public static async Task<byte[]> BrilelinSingleDownLoadAudio(string pAzureKey)
        {
            byte[] blobBytes = null;
            CloudStorageAccount storageAccount = CloudStorageAccount.Parse(Environment.GetEnvironmentVariable("VALRONIA_AUDIO_STORAGE"));
            // Blob container names must be lowercase, so prefix "Audio" with dbNum 3 gives
            // "audio3".
            CloudBlobContainer container = storageAccount.CreateCloudBlobClient().GetContainerReference((BrilelinGlobals.g_AzureAudioContainer + BrilelinGlobals.dbNum).ToLower());
            try
            {
                CloudBlockBlob blockBlobFull = container.GetBlockBlobReference(pAzureKey);
                if (await blockBlobFull.ExistsAsync())
                {
                    // Fetching attributes fills Properties.Length, which sizes the buffer exactly
                    // to the blob.
                    await blockBlobFull.FetchAttributesAsync();
                    blobBytes = new byte[blockBlobFull.Properties.Length];
                    await blockBlobFull.DownloadToByteArrayAsync(blobBytes, 0);
                }
                // Still null here when the blob does not exist.
                return blobBytes;
            }
            catch
            {
                return null;
            }
        }

        public static async Task<bool> BrilelinSingleAudioToAzure(string p_fileName, string pAzureKey)
        {
            string p_file = "";
            string p_folder = "";
            Stream s = new MemoryStream();
            // Splits at the last slash, so "a/b/c.mp3" gives folder "a/b/" and file "c.mp3".
            int slashIndex = p_fileName.LastIndexOf("/");
            string folderPart = p_fileName.Substring(0, slashIndex);
            string namePart = p_fileName.Substring(slashIndex + 1);
            p_file = namePart;
            p_folder = folderPart + "/";
            // Errors while finding or opening the local file occur outside the try, so they reach
            // the caller as exceptions rather than false.
            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(p_folder);
            IFile file = await folder.GetFileAsync(p_file);
            s = await file.OpenAsync(XamStorage.FileAccess.Read);

            CloudStorageAccount storageAccount = CloudStorageAccount.Parse(Environment.GetEnvironmentVariable("VALRONIA_AUDIO_STORAGE"));
            CloudBlobContainer container = storageAccount.CreateCloudBlobClient().GetContainerReference((BrilelinGlobals.g_AzureAudioContainer + BrilelinGlobals.dbNum).ToLower());
            CloudBlockBlob blockBlobFull = container.GetBlockBlobReference(pAzureKey);
            try
            {
                await blockBlobFull.UploadFromStreamAsync(s);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Closes the opened file stream whether the upload succeeds or fails.
                s.Dispose();
            }
        }
    }
}
