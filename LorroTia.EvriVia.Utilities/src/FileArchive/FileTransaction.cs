/*
 * Protects a file while it is rewritten by keeping a hidden copy beside it. BeginTransaction
 * copies the file to a backup with a '~$' prefix, Commit deletes that copy, and Rollback writes it
 * back over the file and then deletes it. Dispose runs Rollback, and so does the finalizer if
 * Dispose is never called, so a transaction left uncommitted restores the original file. The
 * backupFile field is the only marker of an open transaction: while it is null, Commit and
 * Rollback do nothing.
 */
using System;
using System.IO;
using LorroTia.EvriVia.Utilities.Exceptions;
using LorroTia.EvriVia.Utilities.Properties;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Utilities.FileArchive
{
     public class FileTransaction : IDisposable
     {
         private const string BACKUP_FILE_PREFIX = "~$";

         private static readonly ILogger Logger = LogManager.GetLogger(typeof(FileTransaction));

         private FileInfo transactionFile;
         private FileInfo backupFile;

         public FileTransaction(string path)
         {
             if (string.IsNullOrEmpty(path))
             {
                 throw new ArgumentNullException(nameof(path));
             }

             // A path to a file that does not exist yet leaves transactionFile null. That turns
             // every later call into a no-op, since there is nothing to restore.
             if (File.Exists(path))
             {
                 transactionFile = new FileInfo(path);
             }
         }

         public FileTransaction(FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            if (file.Exists)
            {
                transactionFile = file;
            }
        }

        public void BeginTransaction()
        {
            if (transactionFile == null)
            {
                return;
            }

            // Beginning twice without a Commit or Rollback in between throws, so an existing
            // backup is never replaced in the middle of a transaction.
            if (backupFile != null)
            {
                Logger.Error(Resources.ExceptionTextFileTransactionAlreadyBegan);
                throw new FileTransactionBeginException(Resources.ExceptionTextFileTransactionAlreadyBegan);
            }

            var transactionDir = Path.GetDirectoryName(transactionFile.FullName);

            if (transactionDir == null || !Directory.Exists(transactionDir))
            {
                Logger.Error(Resources.ExceptionTextFileTransactionDirNotFound);
                throw new FileTransactionDirectoryException(Resources.ExceptionTextFileTransactionDirNotFound);
            }

            // For C:\data\tax.zip, the backup becomes C:\data\~$tax.zip in the same folder.
            var backupName = BACKUP_FILE_PREFIX + transactionFile.Name;
            var backupFilePath = Path.Combine(transactionDir, backupName);

            Logger.DebugFormat("Backing up file '{0}' to file '{1}'", transactionFile.FullName, backupFilePath);

            if (File.Exists(backupFilePath))
            {
                Logger.DebugFormat("Old backup file '{0}' alredy exists, will be overridden", backupFilePath);
                // Setting only Archive clears ReadOnly, Hidden and any other flags left on an old
                // backup, so those flags do not block the overwriting copy below.
                File.SetAttributes(backupFilePath, FileAttributes.Archive);
            }

            try
            {
                File.Copy(transactionFile.FullName, backupFilePath, true);
                File.SetAttributes(backupFilePath, File.GetAttributes(backupFilePath) | FileAttributes.Temporary | FileAttributes.Hidden);

                backupFile = new FileInfo(backupFilePath);
            }
            catch (IOException e)
            {
                Logger.Debug("Cannot write backup file", e);
                throw;
            }
        }

        public void Commit()
        {
            if (backupFile == null)
            {
                return;
            }

            Logger.DebugFormat("Committing transaction for file '{0}'", transactionFile.FullName);

            DeleteBackupFile();

            backupFile = null;
        }

        public void Rollback()
        {
            if (backupFile == null)
            {
                return;
            }

            Logger.DebugFormat("Rollbacking transaction, file '{0}' will be restored", transactionFile.FullName);
            // Rewrites the original file in place from the backup's bytes, which are read fully
            // into memory, and only then deletes the backup.
            File.WriteAllBytes(transactionFile.FullName, File.ReadAllBytes(backupFile.FullName));
            DeleteBackupFile();

            backupFile = null;
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing the finalizer keeps Rollback from running a second time after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }

        ~FileTransaction()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            Rollback();

            if (!disposing)
            {
                return;
            }

            transactionFile = null;
        }

        private void DeleteBackupFile()
        {
            Logger.DebugFormat("Deleting backup file '{0}'", backupFile.FullName);

            if (File.Exists(backupFile.FullName))
            {
                File.Delete(backupFile.FullName);
            }
        }
    }
}
